/*
 * Returns a Guid-to-string dictionary that AssetManagementService builds from the given asset ids
 * and person, for protocols that await confirmation of return. Any exception from the service is
 * caught, so callers get either the service's map or an empty one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class
    GetListAssetsRelatedByProtocolsToConfirmReturnQueryHandler : IRequestHandler<
    GetListAssetsRelatedByProtocolsToConfirmReturnQuery, Dictionary<Guid, string>>
{
    private readonly DAOContext context;

    private readonly IServiceProvider serviceProvider;

    public GetListAssetsRelatedByProtocolsToConfirmReturnQueryHandler(
        DAOContext context,
        IServiceProvider serviceProvider)
    {
        this.context = context;

        this.serviceProvider = serviceProvider;
    }

    public async Task<Dictionary<Guid, string>> Handle(
        GetListAssetsRelatedByProtocolsToConfirmReturnQuery request,
        CancellationToken cancellationToken)
    {
        try
        {
            // A new service is created on each call from the handler's context and service
            // provider.
            return await new AssetManagementService(context, serviceProvider)
                .GetListAssetsRelatedByProtocolsToConfirmReturn(request.AssetIds, request.PersonId);
        }
        catch (Exception)
        {
            // ignored
        }

        return new Dictionary<Guid, string>();
    }
}
