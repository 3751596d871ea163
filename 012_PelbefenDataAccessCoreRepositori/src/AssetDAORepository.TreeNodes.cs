/*
 * Builds the nodes of an asset tree grid from a query of matching assets. The top level holds one
 * node per organization found among those assets, and each organization expands into asset types,
 * nested by their parent links. Every node gets a string id made by chaining the organization,
 * type and asset parts, so a child id begins with its parent's id. A nested flags class records
 * which tree-grid columns are visible. The three get methods pass straight through to the base
 * repository.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Pelbefen.DataAccess.Core.Helpers.DataFilterBuilder<Pelbefen.DataAccess.Entities.Models.AssetEF>;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// Assets without an organization become a null id labelled "No Organization". Distinct
        /// runs on the projected pairs, so each organization appears once however many assets it
        /// holds.
        /// </summary>
        private async Task<List<AssetTreeGridNodeDto>> LoadTreeOrganizationsAsync(IQueryable<AssetEF> matchingAssets)
        {

           
            var orgRows = await matchingAssets
            .Select(a => new
            {
            Id = a.Organization != null ? a.Organization.Id : (Guid?)null,
            Name = a.Organization != null ? a.Organization.Name : "No Organization"
            })
                .Distinct()
                .OrderBy(x => x.Name)
            .ToListAsync();

            // These are root nodes, so ParentNodeId stays unset. HasChildren can be true without a
            // check because every row came from at least one matching asset.
            return orgRows.Select(org => new AssetTreeGridNodeDto
            {
                NodeId = OrganizationNodeId(org.Id),
                Kind = AssetTreeNodeKind.Organization,
                Label = org.Name ?? string.Empty,
                OrganizationId = org.Id,
                AssetTypeId = null,
                AssetId = null,
                HasChildren = true
            }).ToList();
        }

        /// <summary>
        /// The asset types directly under the given parent type (top-level types when none is
        /// given) that hold matching assets of the organization, themselves or in a subtype.
        /// </summary>
        private async Task<List<AssetTreeGridNodeDto>> LoadTreeAssetTypesAsync(IQueryable<AssetEF> matchingAssets, Guid? organizationId, Guid? parentAssetTypeId)
        {
            // The type name uses the entry in the user's language and falls back to NameOld when
            // that language has no entry.
            var language = _context.UserLanguage;
            // When organizationId is null, EF Core's C# null semantics select the assets with no
            // organization, which belong under the "organization:none" node.
            var assetTypeIds = await matchingAssets
                .Where(a => a.OrganizationId == organizationId)
                .Select(a => a.AssetTypeId)
                .Distinct()
                .ToListAsync();
            // Every type is loaded, not just the ones with assets, so ancestors can be found in
            // memory.
            var types = await _context.AssetCIType.AsNoTracking()
                .Select(t => new { t.Id, t.ParentId, Name = t.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? t.NameOld })
                .ToListAsync();
            var typesById = types.ToDictionary(t => t.Id);

            // A type with assets makes each of its ancestors show too.
            var shown = new HashSet<Guid>();
            // The walk stops at a root, at an id missing from the loaded types, or at a type
            // already in shown, because Add then returns false. Example: with chain A←B←C and
            // assets of C and B, C adds C, B and A, and B stops at once.
            foreach (var assetTypeId in assetTypeIds)
                for (Guid? current = assetTypeId; current != null && typesById.ContainsKey(current.Value) && shown.Add(current.Value); current = typesById[current.Value].ParentId) { }

            // Top-level types hang under the organization node, and nested types hang under their
            // parent type's node.
            var parentNodeId = parentAssetTypeId != null ? TypeNodeId(organizationId, parentAssetTypeId.Value) : OrganizationNodeId(organizationId);
            // IsLeafType is true when no shown subtype exists. Such a type is shown only because
            // it holds assets itself, so HasChildren is true either way.
            return types
                .Where(t => t.ParentId == parentAssetTypeId && shown.Contains(t.Id))
                .OrderBy(t => t.Name)
                .Select(t => new AssetTreeGridNodeDto
                {
                    NodeId = TypeNodeId(organizationId, t.Id),
                    ParentNodeId = parentNodeId,
                    Kind = AssetTreeNodeKind.AssetType,
                    Label = t.Name ?? string.Empty,
                    OrganizationId = organizationId,
                    AssetTypeId = t.Id,
                    IsLeafType = !types.Any(c => c.ParentId == t.Id && shown.Contains(c.Id)),
                    HasChildren = true
                }).ToList();
        }

        /// <summary>
        /// The "N" format writes the Guid as 32 hex digits with no hyphens.
        /// </summary>
        private static string AssetNodeId(Guid? organizationId, Guid assetId) =>
            $"{OrganizationNodeId(organizationId)}:asset:{assetId:N}";

        // Tree-grid node ids: the organization node ("organization:none" for assets without one),
        // the asset types under it, and the assets under those (AssetNodeId).
        private static string OrganizationNodeId(Guid? organizationId) =>
            organizationId != null ? $"organization:{organizationId:N}" : "organization:none";

        /// <summary>
        /// The organization prefix keeps the same type distinct under different organizations.
        /// </summary>
        private static string TypeNodeId(Guid? organizationId, Guid assetTypeId) =>
            $"{OrganizationNodeId(organizationId)}:type:{assetTypeId:N}";

        /// <summary>
        /// Exposes the context's Asset set directly.
        /// </summary>
        public DbSet<AssetEF> EFContext => _context.Asset;
        /// <summary>
        /// Column-visibility flags for the tree grid. AgentColumns starts as an empty list rather
        /// than null.
        /// </summary>
        private sealed class AssetTreeColumnVisibility
        {
            public bool ValuesColumnsVisible { get; set; }
            public bool OrganizationalStructuresColumnVisible { get; set; }
            public bool RelatedAssetsColumnVisible { get; set; }
            public bool RelationsColumnsVisible { get; set; }
            public bool InventoriedDateColumnVisible { get; set; }
            public bool LicenseNameColumnVisible { get; set; }
            public bool SoftwareProductNameColumnVisible { get; set; }
            public bool WarehouseNameColumnVisible { get; set; }
            public bool ItmAgentIdColumnVisible { get; set; }
            public bool AllUserAccountsColumnVisible { get; set; }
            public bool AllowedUserAccountsColumnVisible { get; set; }
            public bool DisAllowedUserAccountsColumnVisible { get; set; }
            public bool GuarantorsColumnVisible { get; set; }
            public List<string> AgentColumns { get; set; } = new List<string>();

            /// <summary>
            /// This is true when any of the three user-account columns is visible.
            /// </summary>
            public bool AnyUserAccountsColumnVisible
                => AllUserAccountsColumnVisible || AllowedUserAccountsColumnVisible || DisAllowedUserAccountsColumnVisible;
        }
        /// <summary>
        /// The `new` modifier hides the base members of the same signature, and each of these three
        /// methods forwards its arguments unchanged.
        /// </summary>
        public async new Task<DataAccessResult<Asset>> GetAllAsync(IQueryable<AssetEF> query, DataQuery dataQuery)
        {
            return await base.GetAllAsync(query, dataQuery);
        }
        public async new Task<DataAccessResult<Asset>> GetAsync(IQueryable<AssetEF> query, Guid id, DataQuery dataQuery)
        {
            return await base.GetAsync(query, id, dataQuery);
        }
        public async new Task<DataAccessResult<Asset>> GetAsync(IQueryable<AssetEF> query, List<Guid> ids, DataQuery dataQuery)
        {
            return await base.GetAsync(query, ids, dataQuery);
        }

    }
}
