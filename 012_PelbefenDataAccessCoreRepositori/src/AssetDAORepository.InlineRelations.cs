/*
 * Fills the relation data of inline grid assets from one query over active configuration item
 * relations where either end belongs to a selected asset. Each row carries both ends' names and
 * the relation type's name and inverse name in the user's language. Rows are indexed by parent and
 * by child asset id. Each asset then gets its related items from its own viewpoint, sorted, and
 * written into a semicolon list and a map keyed by related item id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{
    #region "Public Methods - Implementation of IAssetRepository / Overriding Methods"

    /// <summary>
    ///     Loads the active relations of the given assets and fills their formatted relations and relation map.
    /// </summary>
    /// <param name="assets">Assets of the inline grid.</param>
    public async Task GetRelationsForAssetsInlineAsync(List<AssetGridInlineDto> assets)
    {
        // 1) Get asset ids.
        var assetIds = assets.Select(x => x.Id).ToList();

        // 2) Get all relations where any involved asset is in the selection.
        var relationsQuery = _context.ConfigurationItemRelation.AsNoTracking()
            .Where(x => x.DisabledDate == null && (
                (x.ParentConfigurationItem.AssetId != null && assetIds.Contains(x.ParentConfigurationItem.AssetId.Value)) ||
                (x.ChildConfigurationItem.AssetId != null && assetIds.Contains(x.ChildConfigurationItem.AssetId.Value))
            ));

        // The query runs once for all assets. A relation type with no name entry in the user
        // language yields a null name.
        var relationsRaw = await relationsQuery.Select(x => new
            {
                ParentAssetId = x.ParentConfigurationItem.AssetId,
                ChildAssetId = x.ChildConfigurationItem.AssetId,
                ParentId = x.ParentConfigurationItemId,
                ChildId = x.ChildConfigurationItemId,
                ParentName = x.ParentConfigurationItem.Name,
                ChildName = x.ChildConfigurationItem.Name,
                RelationName = x.ConfigurationItemRelationType.Name.Entries
                    .Where(e => e.LanguageCode == _context.UserLanguage)
                    .Select(e => e.Text)
                    .FirstOrDefault(),
                InverseRelationName = x.ConfigurationItemRelationType.InverseName.Entries
                    .Where(e => e.LanguageCode == _context.UserLanguage)
                    .Select(e => e.Text)
                    .FirstOrDefault(),
                RelationTypeId = x.ConfigurationItemRelationTypeId
            })
            .ToListAsync();

        // Rows whose parent item has no asset fall under the null key, which no asset id matches.
        // A missing key gives an empty sequence, not an error.
        var forward = relationsRaw.ToLookup(r => r.ParentAssetId);
        var inverse = relationsRaw.ToLookup(r => r.ChildAssetId);

        foreach (var asset in assets)
        {
            // Inverse rows whose parent is this same asset are dropped, so a self relation is
            // listed once, from the forward side. RelatedId is a configuration item id, not an
            // asset id.
            var relationsForSingleAsset = forward[asset.Id].Concat(
                inverse[asset.Id].Where(r => r.ParentAssetId != asset.Id)
            )
            .Select(r => r.ParentAssetId == asset.Id
                ? new { RelatedId = r.ChildId, r.RelationTypeId, RelationName = r.RelationName, RelatedName = r.ChildName }
                : new { RelatedId = r.ParentId, r.RelationTypeId, RelationName = r.InverseRelationName, RelatedName = r.ParentName })
            .OrderBy(r => r.RelationName)
            .ThenBy(r => r.RelatedId)
            .Select(r => new
            {
                r.RelatedId,
                r.RelationName
            })
            .ToList();
            // No relations gives an empty string. Null names join as empty entries.
            asset.RelationsFormatted = string.Join(";", relationsForSingleAsset.Select(r => r.RelationName));
            // GroupBy keeps the name order, so item 7 related by "Uses" and "Hosts" maps "7" to
            // "Hosts,Uses".
            asset.Relations = relationsForSingleAsset
                        .GroupBy(r => r.RelatedId)
                        .ToDictionary(g => g.Key.ToString(), g => string.Join(",", g.Select(x => x.RelationName)));
        }
    }
    #endregion
}
