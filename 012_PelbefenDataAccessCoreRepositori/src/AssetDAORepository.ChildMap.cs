/*
 * Builds a map from each user asset id to the given asset ids it uses, with unparented assets
 * filed under Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        private async Task<Dictionary<Guid, List<Guid>>> AssetChildMap(List<Guid> assetIds)
        {
            // The grouping runs in the database, so only the requested ids that have a user are
            // fetched.
            var query = from x in _context.Asset
                        where x.UsedById.HasValue && assetIds.Contains(x.Id)
                        group x by x.UsedById into g
                        select new
                        {
                            g.Key,
                            AssetIds = g.Select(x => x.Id).ToList()
                        };

            // Key.Value cannot fail because the filter drops null UsedById rows.
            var childMap = await query.ToDictionaryAsync(x => x.Key.Value, x => x.AssetIds);

            // Requested ids missing from the table appear in neither list.
            var noParentAssetIds = await _context.Asset
                .Where(x => !x.UsedById.HasValue && assetIds.Contains(x.Id))
                .Select(x => x.Id)
                .ToListAsync();

            if (noParentAssetIds.Any())
            {
                childMap.Add(Guid.Empty, noParentAssetIds);
            }

            return childMap;
        }
    }
}
