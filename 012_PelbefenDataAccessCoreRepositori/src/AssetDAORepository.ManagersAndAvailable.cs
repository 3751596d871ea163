/*
 * Runs two database lookups over the shared context. One maps the old value of each asset's latest
 * used-by history entry to the assets carrying it. The other lists the assets still open to a
 * given issue. Both queries are built as LINQ, run in the database, and return projections rather
 * than full entities.
 */
using System;
using System.Data.Common;
using System.Data;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// Assets with no used-by history are left out. A null old value is grouped under
        /// Guid.Empty. Entries tied at the latest time each count, so one asset can appear under
        /// two keys.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAssetManagerIdsByAssetIdsAsync(List<Guid> assetIds)
        {
            return await _context.AssetHistory
                .Where(x => assetIds.Contains(x.AssetId) && x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy)
                .Where(x => x.ModifiedAt == _context.AssetHistory.Where(h => h.AssetId == x.AssetId && h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy).Select(h => h.ModifiedAt).Max())
                .GroupBy(x => x.OldValueId.HasValue ? x.OldValueId.Value : Guid.Empty)
                .Select(x => new { Key = x.Key, AssetIds = x.Select(y => y.AssetId).ToList() })
                .ToDictionaryAsync(x => x.Key, x => x.AssetIds);
        }

        public async Task<DataAccessResult<Asset>> GetAvailableAssetsById(Guid issueId)
        {
            // Keeps assets that have no relation row for this issue and no liquidation reference.
            // Only Id is filled, so the other Asset fields stay at their defaults.
            List<Asset> data = await _context.Asset
                .Where(asset => !_context.IssueRelation.Any(relation => relation.IssueId == issueId && relation.AssetId == asset.Id) && !asset.LiquidatedById.HasValue)
                .Select(asset => new Asset()
                {
                    Id = asset.Id
                }).ToListAsync();
            DataAccessResult<Asset> res = new DataAccessResult<Asset>(data);
            return res;
        }
    }
}
