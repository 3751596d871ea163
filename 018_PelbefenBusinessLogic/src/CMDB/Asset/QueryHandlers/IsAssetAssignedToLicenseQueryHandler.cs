/*
 * Answers whether an asset is related to a given license inventory entry by passing the asset id
 * and LicenseInventoryId to ExistsAssetToLicenseAssetRelation. Unlike the other handlers here, it
 * returns a plain bool rather than an ICommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers
{
    /// <summary>
    /// Declared internal, so this handler is visible only inside its own assembly.
    /// </summary>
    internal class IsAssetAssignedToLicenseQueryHandler : IRequestHandler<IsAssetAssignedToLicenseQuery, bool>
    {
        private readonly DAOContext context;

        public IsAssetAssignedToLicenseQueryHandler(DAOContext context, NotificationQueueService notificationQueue)
        {
            this.context = context;
        }
        public async Task<bool> Handle(IsAssetAssignedToLicenseQuery request, CancellationToken cancellationToken)
        {
            return await context.AssetRelationRepository.ExistsAssetToLicenseAssetRelation(request.AssetId, request.LicenseInventoryId);
        }
    }
}
