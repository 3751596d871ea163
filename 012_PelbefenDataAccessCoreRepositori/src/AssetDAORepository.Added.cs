using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset, AssetEF>
    {
        /// <summary>
        /// Sets the asset's state and records the change in the asset history (UpdateAssetState).
        /// </summary>
        public Task<int> EditAssetState(Guid assetId, Guid? assetStateId, Guid? callingIdentityId)
            => UpdateAssetState(assetId, assetStateId, callingIdentityId);
    }
}
