using MediatR;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Core.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

/// <summary>
/// Handler for GetAssetIdsGroupedByUsedByIdQuery that retrieves asset IDs grouped by their UsedById group.
/// Follows CQRS pattern and delegates data access to the AssetRepository.
/// </summary>
public class GetAssetIdsGroupedByUsedByIdQueryHandler : IRequestHandler<GetAssetIdsGroupedByUsedByIdQuery, Dictionary<Guid, List<Guid>>>
{
    private readonly DAOContext context;

    /// <summary>
    /// The notification queue is accepted but never stored or used.
    /// </summary>
    public GetAssetIdsGroupedByUsedByIdQueryHandler(DAOContext context, NotificationQueueService notificationQueue)
    {
        this.context = context;
    }

    /// <summary>
    /// Handles the GetAssetIdsGroupedByUsedByIdQuery and returns asset IDs grouped by UsedById.
    /// Delegates data access to the AssetRepository while maintaining CQRS pattern.
    /// </summary>
    /// <param name="request">Query request containing the asset IDs to group</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>Dictionary with UsedById as key and list of Asset IDs as value</returns>
    public async Task<Dictionary<Guid, List<Guid>>> Handle(GetAssetIdsGroupedByUsedByIdQuery request, CancellationToken cancellationToken)
    {
        // Delegate business logic to the repository
        return await context.AssetRepository.GetAssetIdsGroupedByUsedById(request.AssetIds);
    }
}
