/*
 * Fills two comma-separated display fields on asset grid rows with each asset's related assets,
 * taken from asset relation rows in both directions. One no-tracking query loads relations where a
 * grid asset is the child and a second loads those where it is the parent, swapping the columns so
 * each result is keyed by the grid asset. The merged results are grouped per asset, sorted, and
 * joined into a text list and a matching id list, with asset type names taken in the context's
 * user language.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;

using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{
    /// <summary>
    /// Updates the passed DTOs in place; an asset with no relations gets empty strings, because the
    /// lookup yields an empty group for a missing key.
    /// </summary>
    public async Task LoadInlineReferences(List<AssetGridInlineDto> assets)
    {
        var loadedAssetIds = assets.Select(a => a.Id).ToList();

        // With an empty list both queries are skipped and no field is touched.
        if (loadedAssetIds.Count > 0)
        {
            // Load related asset relations for dependency display
            var relatedAssetRelations = await _context.AssetRelation
                .AsNoTracking()
                .Where(x => x.AssetId.HasValue && x.ParentAssetId.HasValue && loadedAssetIds.Contains(x.AssetId.Value))
                .Select(x => new
                {
                    AssetId = x.AssetId.Value,
                    RelatedAssetId = x.ParentAssetId.Value,
                    RelatedAssetName = x.ParentAsset.Name,
                    RelatedAssetTypeName = x.ParentAsset.AssetType.Name
                        .Entries
                        .Where(e => e.LanguageCode == _context.UserLanguage)
                        .Select(e => e.Text)
                        .FirstOrDefault()
                })
                .ToListAsync();

            // Child and parent are swapped here so both queries project the same anonymous shape,
            // which is what lets AddRange merge them.
            var relatedAssetRelations2 = await _context.AssetRelation
                .AsNoTracking()
                .Where(x => x.AssetId.HasValue && x.ParentAssetId.HasValue && loadedAssetIds.Contains(x.ParentAssetId.Value))
                .Select(x => new
                {
                    AssetId = x.ParentAssetId.Value,
                    RelatedAssetId = x.AssetId.Value,
                    RelatedAssetName = x.Asset.Name,
                    RelatedAssetTypeName =
                        x.Asset.AssetType.Name
                        .Entries
                        .Where(e => e.LanguageCode == _context.UserLanguage)
                        .Select(e => e.Text)
                        .FirstOrDefault()
                })
                .ToListAsync();

            relatedAssetRelations.AddRange(relatedAssetRelations2);


            // Group relations by asset ID
            var relationLookup = relatedAssetRelations.ToLookup(r => r.AssetId);

            // Update DTOs with related asset information
            foreach (var asset in assets)
            {
                // Default string ordering puts relations whose type name has no entry in the user
                // language (null) first.
                var relations = relationLookup[asset.Id]
                        .OrderBy(r => r.RelatedAssetTypeName)
                        .ThenBy(r => r.AssetId)
                        .ToList();

                // For example, relations "(Server) A" with id 5 and "(Switch) B" with id 9 give
                // "(Server) A,(Switch) B" here and "5,9" below, in the same order.
                asset.RelatedAssetsFormatted = string.Join(",", relations
                    .Select(r => $"({r.RelatedAssetTypeName}) {r.RelatedAssetName}"));
                asset.RelatedAssetsFormattedIds = string.Join(",", relations
                    .Select(r => r.RelatedAssetId));
            }

        }
    }

}
