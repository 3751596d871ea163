/*
 * Loads live assets (not archived, not liquidated, with an organization) for a set of
 * organizations and projects them to tree nodes. A local helper runs the same filter, optionally
 * narrowed by a search term, and groups the matching assets by organization. Each node's Count and
 * hasChildren are then read from the group whose key equals the node's Id.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System.Linq.Expressions;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        #region GetList
        /// <summary>
        /// Returns a page of live (non-archived, non-liquidated) assets that belong
        /// to one of the supplied organisations.
        /// </summary>
        public async Task<List<AssetTreeNodeDto>> GetLiveListByOrganizations(
            IEnumerable<Guid> organizations,
            string search = null)
        {
            // Materialized once, so both queries and the local helper share the same list.
            var orgs = organizations.ToList();

            var query = _context.Asset
                .Where(x =>
                    x.OrganizationId != null &&
                    x.ArchivingById == null &&
                    x.LiquidatedById == null &&
                    orgs.Contains(x.OrganizationId.Value));

            // Search only narrows these counts; the projected list below uses the unsearched
            // query.
            var count = await GetAssetCountByOrganization(orgs);

            // Map to tree nodes (includes HasChildren check)
            var result = query
                .ProjectTo<AssetTreeNodeDto>(mapper.ConfigurationProvider, new { })
                .ToList();

            result.ForEach(x =>
            {
                // Example: a group with three entries gives Count 3; no matching group gives 0.
                x.Count = count.FirstOrDefault(c => c.Key == x.Id)?.Count() ?? 0;
                // With no group, null > 0 is false, so hasChildren is false.
                x.hasChildren = count.FirstOrDefault(c => c.Key == x.Id)?.Count() > 0;
            });

            return result;

            // The parameter shadows the outer organizations; search is captured from the enclosing
            // method.
            async Task<List<IGrouping<Guid, Guid?>>> GetAssetCountByOrganization(List<Guid> organizations)
            {
                var query = _context.Asset
                    .Where(x =>
                        x.OrganizationId != null &&
                        x.ArchivingById == null &&
                        x.LiquidatedById == null &&
                        organizations.Contains(x.OrganizationId.Value));

                // Comparison is case-insensitive because both sides are upper-cased.
                if (!string.IsNullOrEmpty(search))
                {
                    var s = search.ToUpper();

                    // Related assets are included only when this configuration value is exactly
                    // "1".
                    var includeRelated = await new ConfigurationDAORepository(_context, mapper)
                        .GetValueByKey(ConfigurationKey.FilterWithRelatedAssetsOnAssetTreeView) == "1";

                    var matchingAssetIds = await query
                        .Where(x => x.DisplayValue.ToUpper().Contains(s))
                        .Select(x => x.Id)
                        .ToListAsync();

                    if (includeRelated)
                    {
                        // Keeps matches, assets whose parent matched, and parents of matched
                        // assets.
                        query = query.Where(x =>
                            matchingAssetIds.Contains(x.Id) ||
                            x.AssetRelation.Any(r => r.ParentAssetId.HasValue && matchingAssetIds.Contains(r.ParentAssetId.Value)) ||
                            x.AssetRelationParent.Any(r => r.AssetId.HasValue && matchingAssetIds.Contains(r.AssetId.Value)));
                    }
                    else
                    {
                        query = query.Where(x => matchingAssetIds.Contains(x.Id));
                    }
                }

                // OrganizationId is non-null here because of the earlier filter, so each group
                // holds one entry per matching asset.
                return await query
                    .Select(x => x.OrganizationId)
                    .GroupBy(x => x.Value)
                    .ToListAsync();
            }
        }

        #endregion
    }
}
