/*
 * Returns the name of one license inventory entry by id. The name is read straight from the
 * license inventory repository through the DAO context, without the generic handler base classes
 * or a command result wrapper.
 */
using MediatR;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.QueryHandlers;

public class GetLicenseInventoryNameByIdQueryHandler : IRequestHandler<GetLicenseInventoryNameByIdQuery, string>
{
    private readonly DAOContext context;

    public GetLicenseInventoryNameByIdQueryHandler(DAOContext context, NotificationQueueService notificationQueue)
    {
        this.context = context;
    }

    public async Task<string> Handle(GetLicenseInventoryNameByIdQuery request, CancellationToken cancellationToken)
    {
        return await context.LicenseInventoryRepository.GetLicenseName(request.LicenseInventoryId);
    }
}
