using AutoMapper;

using LinqKit;

using Microsoft.EntityFrameworkCore;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;


namespace Pelbefen.DataAccess.Core.Repositories;
public partial class AssetDAORepository
    : CRUDDAORepository<Asset, AssetEF>
{
    /// <summary>
    /// Every flag is false when the query has no view definition or no stored settings for the tree
    /// grid.
    /// </summary>
    private async Task<AssetTreeColumnVisibility> GetAssetTreeColumnVisibility(DataQuery dataQuery)
    {
        var viewDefinitionId = (dataQuery as GetAssetTreeGridListQuery)?.ViewDefinitionId;

        GridSettings? gridSettings = null;
        var relationsColumnsVisible = false;
        var valuesColumnsVisible = false;

        if (viewDefinitionId.HasValue)
        {
            var gridSettingsJson = await _context.UIConfiguration
                .AsNoTracking()
                .Where(x => x.UIViewDefinitionId == viewDefinitionId.Value && x.Key == HorizonGridKey.GridTreeAssets)
                .Select(x => x.Value)
                .FirstOrDefaultAsync();

            if (!string.IsNullOrWhiteSpace(gridSettingsJson))
            {
                var gridSettingsJObject = JObject.Parse(gridSettingsJson);
                gridSettings = gridSettingsJObject.ToObject<GridSettings>();

                valuesColumnsVisible = HasVisibleColumnStartingWith(gridSettingsJObject, "Values");

                // Stored raw field values may be prefixed with the model name (e.g. "Asset.Relations").
                if (gridSettingsJObject["columns"] is JArray columns)
                {
                    // A Relations column counts as visible unless "hidden" is explicitly true, so
                    // a missing or null "hidden" means visible.
                    relationsColumnsVisible = columns.OfType<JObject>()
                        .Any(column =>
                        {
                            var field = (string?)column["field"];
                            if (string.IsNullOrEmpty(field))
                            {
                                return false;
                            }

                            if (field.StartsWith("Asset.", StringComparison.Ordinal))
                            {
                                field = field["Asset.".Length..];
                            }

                            return field.StartsWith("Relations", StringComparison.Ordinal)
                                   && (bool?)column["hidden"] != true;
                        });
                }
            }
        }

        return new AssetTreeColumnVisibility
        {
            RelationsColumnsVisible = relationsColumnsVisible,
            ValuesColumnsVisible = valuesColumnsVisible,
            OrganizationalStructuresColumnVisible = GridColumnIsVisible(gridSettings, "OrganizationalStructuresFormatted") ||
                                                    GridColumnIsVisible(gridSettings, "OrganizationalStructureFullName"),
            RelatedAssetsColumnVisible = GridColumnIsVisible(gridSettings, "RelatedAssetsFormatted"),
            InventoriedDateColumnVisible = GridColumnIsVisible(gridSettings, nameof(Asset.InventoriedDate)),
            LicenseNameColumnVisible = GridColumnIsVisible(gridSettings, LICENSE_NAME),
            SoftwareProductNameColumnVisible = GridColumnIsVisible(gridSettings, nameof(Asset.SoftwareProductName)),
            WarehouseNameColumnVisible = GridColumnIsVisible(gridSettings, nameof(Asset.WarehouseName)),
            ItmAgentIdColumnVisible = GridColumnIsVisible(gridSettings, nameof(Asset.ITMAgentId)),
            AllUserAccountsColumnVisible = GridColumnIsVisible(gridSettings, ALL_USERACCOUNTS),
            AllowedUserAccountsColumnVisible = GridColumnIsVisible(gridSettings, ALLOWED_USERACCOUNTS),
            DisAllowedUserAccountsColumnVisible = GridColumnIsVisible(gridSettings, DISALLOWED_USERACCOUNTS),
            GuarantorsColumnVisible = GridColumnIsVisible(gridSettings, GUARANTORS),
            AgentColumns = GetAgetVisibleColumnName(gridSettings) ?? []
        };
    }

    private async Task<List<AssetTreeGridNodeDto>> GetAssetTypeTreeNodesAsync(IQueryable<AssetEF> matchingAssets, Guid? organizationId, Guid? parentAssetTypeId)
    {
        // A null organizationId matches the assets that have no organisation.
        var organizationTypeIds = await matchingAssets
           .Where(x => x.OrganizationId == organizationId)
           .Select(x => x.AssetType!.Id)
           .Distinct()
           .ToListAsync();

        // With no types there is nothing to walk up from, so the type table is never queried.
        if (organizationTypeIds.Count == 0)
        {
            return [];
        }

        // All types are loaded so parents can be followed in memory. Name takes the entry for the
        // user's language and is null when there is none.
        var parentTypeList = await _context.AssetCIType
            .AsNoTracking()
            .Select(x => new
            {
                x.Id,
                x.ParentId,
                Name = x.Name.Entries
                    .Where(e => e.LanguageCode == _context.UserLanguage)
                    .Select(e => e.Text)
                    .FirstOrDefault()
            })
            .ToListAsync();

        var parentTypeIds = parentTypeList
            .Where(x => x.ParentId.HasValue)
            .Select(x => x.ParentId!.Value)
            .ToHashSet();

        var typeById = parentTypeList.ToDictionary(x => x.Id);
        var visibleTypeIds = new HashSet<Guid>();

        foreach (var organizationTypeId in organizationTypeIds)
        {
            var currentTypeId = organizationTypeId;
            var path = new HashSet<Guid>();

            // Walks from the organisation's own type up through its parents, so every ancestor
            // type appears in the tree even when no matching asset has it directly.
            while (typeById.TryGetValue(currentTypeId, out var currentType))
            {
                // The path set is reset for each starting type, so it only catches a loop in the
                // chain being walked and not shared ancestors reached from different types.
                if (!path.Add(currentTypeId))
                {
                    throw new InvalidOperationException($"Cycle detected in asset type hierarchy: {currentTypeId}.");
                }

                // When the type is already in visibleTypeIds, an earlier walk already added its
                // whole chain above it, so stopping here keeps the total work linear in the number
                // of types.
                if (!visibleTypeIds.Add(currentTypeId) || !currentType.ParentId.HasValue)
                {
                    break;
                }

                currentTypeId = currentType.ParentId.Value;
            }
        }

        Guid parentNodeId = parentAssetTypeId.HasValue ? TypeNodeId(organizationId, parentAssetTypeId.Value) : OrganizationNodeId(organizationId);

        return [.. parentTypeList
            .Where(x => visibleTypeIds.Contains(x.Id))
            .OrderBy(x => x.Name)
            .ThenBy(x => x.Id)
            .Select(x => new AssetTreeGridNodeDto
            {
                organizationId = organizationId ?? Guid.Empty,
                TypeName = x.Name ?? string.Empty,
                RowContent = string.Empty,
                VisibleInTree = true,
                IsOpen = true,
                AssetHasChild = parentTypeIds.Contains(x.Id),
                TreeItemId = TypeNodeId(organizationId, x.Id),
                TreeItemParentNodeId = x.ParentId.HasValue && visibleTypeIds.Contains(x.ParentId.Value)
                    ? TypeNodeId(organizationId, x.ParentId.Value)
                    : parentNodeId
            })];
    }
}
