using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using AssetTreeNodeDto = Pelbefen.Web.DTO.CMDB.Asset.AssetTreeNodeDto;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// Asynchronously retrieves one level of the hierarchical asset tree for visualization and navigation.
        /// </summary>
        /// <remarks>Archived and liquidated assets are excluded. Only the direct nodes of the requested level are returned, enabling lazy-loading.</remarks>
        /// <param name="parentId">The identifier of the node to expand (an organization or a CI type), or null to retrieve the organization nodes</param>
        /// <param name="organizationId">The unique identifier of the organization whose assets are shown</param>
        /// <param name="search">Optional search text to filter assets by display value (case-insensitive)</param>
        /// <returns>Returns a DataAccessResult containing the AssetTreeNodeDto objects of the requested level and their total count</returns>
        public async Task<DataAccessResult<AssetTreeNodeDto>> GetAssetTree(Guid? parentId, Guid? organizationId, string? search)
        {
            List<AssetTreeNodeDto> firstItems = [];
            // The branch order matters. Organization ids are checked before CI type ids, and any
            // id matching neither falls through to the leaf branch. There it only matches assets
            // whose AssetTypeId equals parentId, so an unknown id returns an empty list.
            if (parentId == null)
            {
                // Root level: one node per organization owning active assets
                var orgAssets = await _context.Asset
                    .Where(x => x.OrganizationId != null && x.ArchivingById == null && x.LiquidatedById == null)
                    .Select(x => new
                    {
                        Id = x.OrganizationId.Value,
                        Name = x.Organization.Name,
                        LogoFileResourceId = x.Organization.LogoFileResourceId
                    })
                    .Distinct()
                    .ToListAsync();

                // An organization node carries the organization id in Id, AssetTypeId and
                // OrganizationId alike. When it is expanded, the id comes back as parentId and is
                // recognized by the organization check.
                firstItems = orgAssets
                    .OrderBy(x => x.Name)
                    .Select(t => new AssetTreeNodeDto
                    {
                        Id = t.Id,
                        Name = t.Name,
                        AssetTypeId = t.Id,
                        OrganizationId = t.Id,
                        hasChildren = true,
                        Icon = null,
                        IconFileResourceId = t.LogoFileResourceId
                    })
                    .ToList();

                var parentIdList = firstItems.Select(x => x.Id).ToList();
                var parentIdChildrensCount = await GetChildrenCount(parentIdList);

                // The count comes from the group whose key equals the node id. An organization
                // with no group gets 0, because FirstOrDefault on an int sequence yields 0.
                firstItems.ForEach(x =>
                    x.Count = parentIdChildrensCount.Where(pg => pg.Key == x.Id)
                        .Select(pg => pg.Count()).FirstOrDefault()
                );
            }
            else if (await _context.Organization.AnyAsync(x => x.Id == parentId))
            {
                // Organization level: top CI types that hold assets of the organization
                var assetCITypes = await _context.AssetCIType
                    .Where(x => x.ParentId == null)
                    .Select(x => new
                    {
                        Id = x.Id,
                        Icon = x.Icon,
                        Importance = x.Importance,
                        IconFileResourceId = x.IconFileResourceId,
                        Name = x.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault()
                    })
                    .ToListAsync();

                foreach (var ciType in assetCITypes.OrderBy(c => c.Importance).ThenBy(c => c.Name))
                {
                    // The CI type is combined with all its descendant ids, so assets filed under
                    // any sub type count toward this node. For example, a type with two sub types
                    // gives a list of three ids.
                    var all = new AssetCITypeDAORepository(_context, mapper).GetChildIdsRecursive(ciType.Id).Append(ciType.Id).ToList();
                    // This cheap existence check skips types with no active assets of the
                    // organization before the count query runs.
                    var hasAssets = await _context.Asset.AnyAsync(x => x.ArchivingById == null && x.LiquidatedById == null &&
                                                                        all.Contains(x.AssetTypeId) && x.OrganizationId == organizationId);
                    if (!hasAssets)
                    {
                        continue;
                    }

                    // hasChildren is true because the type's subtree is known to hold at least one
                    // active asset of the organization.
                    var rz = new AssetTreeNodeDto()
                    {
                        Id = ciType.Id,
                        Name = ciType.Name,
                        AssetTypeId = ciType.Id,
                        OrganizationId = organizationId,
                        hasChildren = true,
                        Icon = ciType.Icon,
                        IconFileResourceId = ciType.IconFileResourceId
                    };
                    rz.Count = await GetAssetCount(all);
                    // A type is added only when its count is positive, so empty types never appear
                    // even if the existence check passed.
                    if (rz.Count > 0)
                    {
                        firstItems.Add(rz);
                    }
                }
            }
            else if (await _context.AssetCIType.AnyAsync(x => x.Id == parentId) &&
                     await _context.AssetCIType.AnyAsync(x => x.ParentId == parentId))
            {
                // CI type with sub types: child CI types that hold assets of the organization
                var assetCITypes = await _context.AssetCIType
                    .Where(x => x.ParentId == parentId)
                    .Select(x => new
                    {
                        Id = x.Id,
                        Icon = x.Icon,
                        Importance = x.Importance,
                        IconFileResourceId = x.IconFileResourceId,
                        Name = x.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault()
                    })
                    .ToListAsync();

                foreach (var ciType in assetCITypes.OrderBy(c => c.Importance).ThenBy(c => c.Name))
                {
                    // The CI type is combined with all its descendant ids, so the node covers its
                    // whole subtree and not only its direct assets.
                    var all = new AssetCITypeDAORepository(_context, mapper).GetChildIdsRecursive(ciType.Id).Append(ciType.Id).ToList();
                    // Child types with no active assets of the organization are skipped here, so
                    // the count query never runs for them.
                    var hasAssets = await _context.Asset.AnyAsync(x => x.ArchivingById == null && x.LiquidatedById == null &&
                                                                        all.Contains(x.AssetTypeId) && x.OrganizationId == organizationId);
                    if (!hasAssets)
                    {
                        continue;
                    }

                    var rz = new AssetTreeNodeDto()
                    {
                        Id = ciType.Id,
                        Name = ciType.Name,
                        AssetTypeId = ciType.Id,
                        OrganizationId = organizationId,
                        hasChildren = true,
                        Icon = ciType.Icon,
                        IconFileResourceId = ciType.IconFileResourceId
                    };
                    rz.Count = await GetAssetCount(all);
                    // Only child types with a positive asset count are listed.
                    if (rz.Count > 0)
                    {
                        firstItems.Add(rz);
                    }
                }
            }
            else
            {
                // Leaf CI type: the assets of the organization of that type
                var mappedAssets = _context.Asset
                    .Where(x => x.ArchivingById == null && x.LiquidatedById == null &&
                                x.OrganizationId == organizationId && x.AssetTypeId == parentId);
                // Without a search, this selects every active asset of the type, so the filter
                // below keeps them all.
                var matchingAssetIds = mappedAssets.Select(x => x.Id);

                if (!string.IsNullOrEmpty(search))
                {
                    // Both sides are upper-cased so the substring match ignores case, whatever
                    // collation the database uses.
                    var upperSearch = search.ToUpper();
                    // FilterWithRelatedAssetsOnAssetTreeView: also match assets whose related assets match the search
                    var showRelatedAssets = (await new ConfigurationDAORepository(_context, mapper).GetValueByKey(
                            ConfigurationKey.FilterWithRelatedAssetsOnAssetTreeView, "0")) == "1";

                    // When related matching is off, only the asset's own display value is tested.
                    matchingAssetIds = mappedAssets
                        .Where(x => x.DisplayValue.ToUpper().Contains(upperSearch))
                        .Select(x => x.Id);

                    if (showRelatedAssets)
                    {
                        // This replaces the plain filter with a broader one. An asset also matches
                        // when an asset on either side of one of its relations has a matching
                        // display value.
                        matchingAssetIds = mappedAssets
                            .Where(x => x.DisplayValue.ToUpper().Contains(upperSearch) ||
                                        x.AssetRelation.Any(r => r.ParentAssetId != null &&
                                            r.ParentAsset.DisplayValue.ToUpper().Contains(upperSearch)) ||
                                        x.AssetRelationParent.Any(r => r.AssetId != null &&
                                            r.Asset.DisplayValue.ToUpper().Contains(upperSearch)))
                            .Select(x => x.Id);
                    }
                }

                // matchingAssetIds is still an unexecuted query here. It is composed into this
                // statement as a subquery, so the whole filter runs in one database round trip.
                var items = await mappedAssets
                    .Where(x => matchingAssetIds.Contains(x.Id))
                    .OrderBy(x => x.DisplayValue)
                    .Select(x => new AssetTreeNodeDto
                    {
                        Id = x.Id,
                        Name = x.DisplayValue,
                        OrganizationId = x.OrganizationId,
                        AssetTypeId = x.AssetTypeId,
                        UsedById = x.UsedById,
                        hasChildren = false
                    }).ToListAsync();

                firstItems = items;
            }

            var result = new DataAccessResult<AssetTreeNodeDto>(firstItems);
            // No paging is applied, so the total count always equals the number of nodes returned
            // for this level.
            result.SetTotalCount(firstItems.Count);
            return result;
        }
    }
}
