/*
 * Counts an organization's assets that are neither archived nor liquidated and whose type is in
 * the given list, optionally narrowed by a case-insensitive search on the display value. When a
 * configuration flag is on, assets that do not match themselves but have a matching parent or
 * child are counted too.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : Common.CRUDDAORepository<Asset, AssetEF>
    {
        public async Task<int> GetAssetsCountAsync(List<Guid> allTypes, Guid organizationId, string? search)
        {
            IQueryable<AssetEF> assetsQuery = _context.Asset.Where(x => x.ArchivingById == null && x.LiquidatedById == null
                && x.OrganizationId == organizationId && allTypes.Contains(x.AssetTypeId));
            if (string.IsNullOrEmpty(search))
            {
                // A null or empty search counts every asset in the base filter.
                return await assetsQuery.CountAsync();
            }

            // The flag defaults to "0", and only the exact value "1" enables related matching.
            var filterWithRelatedAssets = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.FilterWithRelatedAssetsOnAssetTreeView, "0", null) == "1";
            var s = search.ToUpper();
            int directMatches = await assetsQuery
                .Where(x => x.DisplayValue.ToUpper().Contains(s))
                .CountAsync();

            // Direct matches are excluded here so no asset is counted twice; for example, 3 direct
            // plus 2 related-only matches gives 5.
            if (filterWithRelatedAssets)
            {
                // related asset matching: any parent asset matches OR any child asset matches
                directMatches += await assetsQuery
                    .Where(x => !x.DisplayValue.ToUpper().Contains(s) && (x.AssetRelation.Any(r => r.ParentAssetId != null &&
                        r.ParentAsset.DisplayValue.ToUpper().Contains(s)) ||
                        x.AssetRelationParent.Any(r => r.AssetId != null &&
                        r.Asset.DisplayValue.ToUpper().Contains(s))))
                    .CountAsync();
            }
            return directMatches;
        }
    }
}
