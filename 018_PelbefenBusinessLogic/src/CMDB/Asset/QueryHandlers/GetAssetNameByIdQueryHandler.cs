using MediatR;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Core.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

/// <summary>
/// Handler for GetAssetNameByIdQuery that retrieves the asset name for a given asset ID.
/// Follows CQRS pattern and delegates data access to the repository layer.
/// </summary>
public class GetAssetNameByIdQueryHandler : IRequestHandler<GetAssetNameByIdQuery, string>
{
    private readonly DAOContext context;

    /// <summary>
    /// The notification queue is injected here but not kept.
    /// </summary>
    public GetAssetNameByIdQueryHandler(DAOContext context, NotificationQueueService notificationQueue)
    {
        this.context = context;
    }

    /// <summary>
    /// Handles the GetAssetNameByIdQuery and returns the asset name.
    /// Delegates data access to the AssetRepository while maintaining CQRS pattern.
    /// </summary>
    /// <param name="request">Query request containing the asset ID</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>Asset name or empty string if not found</returns>
    public async Task<string> Handle(GetAssetNameByIdQuery request, CancellationToken cancellationToken)
    {
        // Delegate data access to the repository
        return await context.AssetRepository.GetAssetName(request.AssetId);
    }
}
