using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository
    {
        /// <summary>
        /// Marks the asset removed (by the calling identity), as RemoveWithLicenseInventoryAsync
        /// does for the assets of a licence inventory; returns the number of assets removed (0 when
        /// the asset is unknown or already removed).
        /// </summary>
        public async Task<int> RemoveAsync(Guid id, Guid? personId, Guid? identityId)
        {
            return await _context.Asset
                .Where(x => x.Id == id && x.RemovedDate == null)
                .ExecuteUpdateAsync(upd => upd
                    .SetProperty(x => x.RemovedDate, DateTime.Now)
                    .SetProperty(x => x.RemovedByUserId, identityId));
        }
    }
}
