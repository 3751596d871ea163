using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using Pelbefen.Web.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.DataAccess.Core.Repositories;
public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{

	private async Task<AssetTreeColumnVisibility> LoadAssetTreeColumnVisibilityAsync(DataQuery dataQuery)
	{
		// Only the navigator that belongs to this repository decides which columns are visible.
		// With no such navigator, the default visibility object is used and every optional column
		// stays unloaded.
		var navigatorId = dataQuery.GridSearch?.DataNavigators?.FirstOrDefault(x => x.NavigatorBaseRepository == nameof(AssetDAORepository))?.Id;
		if (navigatorId == null)
		{
			return new AssetTreeColumnVisibility();
		}

		// The current user's saved grid options for that navigator. If there are several, the row
		// flagged Default comes first. If there are none, configuration stays null and every flag
		// computes to false.
		var gridOptions = await _context.Set<UserDataNavigatorOptionEF>()
			.AsNoTracking()
			.Where(x => x.User.UserName == _context.CurrentUser.UserName && x.NavigatorId == navigatorId)
			.OrderByDescending(x => x.Default)
			.FirstOrDefaultAsync();

		var configuration = gridOptions == null
			? null
			: JObject.Parse(gridOptions.Options);

		return new AssetTreeColumnVisibility
		{
			RelatedAssetsColumnVisible = HasVisibleColumnStartingWith(configuration, nameof(Asset.RelatedAsset)),
			RelationsColumnsVisible = HasVisibleColumnStartingWith(configuration, nameof(Asset.Relations)),
			AnyUserAccountsColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.AllUserAccounts) ||
				HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.AllowedUserAccounts) ||
				HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.DisAllowedUserAccounts),
			AllUserAccountsColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.AllUserAccounts),
			AllowedUserAccountsColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.AllowedUserAccounts),
			DisAllowedUserAccountsColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.DisAllowedUserAccounts),
			ValuesColumnsVisible = HasVisibleColumnStartingWith(configuration, nameof(Asset.Values)),
			LicenseNameColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.LicenseName),
			SoftwareProductNameColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.SoftwareProductName),
			WarehouseNameColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.WarehouseName),
			OrganizationalStructuresColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.OrganizationalStructureName),
			InventoriedDateColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.InventoriedDate),
			ItmAgentIdColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.ManagingAgentITMId) ||
				HasVisibleColumnStartingWith(configuration, nameof(AgentGridInlineDto.ITMAgentId)),
			GuarantorsColumnVisible = HasVisibleColumnStartingWith(configuration, AssetGridInlineOptionsNames.Guarantors),
			AgentColumns = new HashSet<string>(
				(configuration?["columns"] as JArray)
				?.OfType<JObject>()
				?.Select(column => ((string)column["field"]))
				?.Where(field => !string.IsNullOrWhiteSpace(field) && field.StartsWith($"{nameof(Asset.Agent)}."))
				?? [],
				StringComparer.Ordinal)
		};
	}

	/// <summary>
	/// This runs one query per asset, so the cost grows with the number of loaded rows.
	/// </summary>
	private async Task PopulateTreeAssetValuesAsync(List<AssetGridInlineDto> assets)
	{
		var assetValueService = new AssetValueDAORepository(_context, mapper);
		foreach (var asset in assets)
		{
			asset.Values = await assetValueService.GetAssetGridDataValuesAsync(asset.Id);
		}
	}

	private async Task PopulateTreeRelatedAssetsAsync(List<AssetGridInlineDto> assets)
	{
		var assetIds = assets
			.Select(x => x.Id)
			.ToList();

		var relations = await _context.Set<AssetRelationEF>()
			.AsNoTracking()
			.Where(x => x.RelatedAssetId != null && assetIds.Contains(x.AssetId ?? Guid.Empty))
			.Select(x => new
			{
				AssetId = x.AssetId!.Value,
				RelatedAssetId = x.RelatedAssetId!.Value,
				RelatedAssetName = x.RelatedAsset!.Name,
				RelationTypeName = x.RelationType != null ? x.RelationType.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault() : null,
				RelationContextName = x.AssetRelationContext != null ? x.AssetRelationContext.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault() : null,
				LastUpdate = x.UpdatedDate > x.CreatedDate ? x.UpdatedDate : x.CreatedDate
			})
			.ToListAsync();

		var relationsByAssetId = relations
			.GroupBy(x => x.AssetId)
			.ToDictionary(x => x.Key, x => x.ToList());

		foreach (var asset in assets)
		{
			if (!relationsByAssetId.TryGetValue(asset.Id, out var assetRelations))
			{
				continue;
			}

			// Per asset, the entries are ordered by related asset name, then by type name. Both
			// lists are joined with ',' and no spaces. When the type name is missing, the label
			// falls back to the context name, then to an empty string, e.g. "Srv1 - Hosts".
			assetRelations = assetRelations
				.OrderBy(x => x.RelatedAssetName)
				.ThenBy(x => x.RelationTypeName)
				.ToList();

			asset.RelatedAssetNames = string.Join(",", assetRelations.Select(x => x.RelatedAssetName));
			asset.RelatedAssetRelationTypeNames = string.Join(",", assetRelations.Select(x => $"{x.RelatedAssetName} - {x.RelationTypeName ?? x.RelationContextName ?? ""}"));
		}
	}

	private async Task PopulateTreeRelationsAsync(List<AssetGridInlineDto> assets)
	{
		var assetIds = assets
			.Select(x => x.Id)
			.ToList();

		var relations = await Context.Set<AssetRelationEF>()
			.AsNoTracking()
			.Where(x => assetIds.Contains(x.AssetId ?? Guid.Empty))
			.Select(x => new
			{
				AssetId = x.AssetId!.Value,
				RelationSide = "Parent",
				OrganizationId = x.OrganizationId ?? Guid.Empty,
				OrganizationName = x.Organization != null ? x.Organization.Name : null,
				OrganizationCode = x.Organization != null ? x.Organization.Code : null,
				RelationTypeName = x.RelationType != null ? x.RelationType.Name.Entries.Where(e => e.LanguageCode == Context.UserLanguage).Select(e => e.Text).FirstOrDefault() : null,
				RelationContextName = x.AssetRelationContext != null ? x.AssetRelationContext.Name.Entries.Where(e => e.LanguageCode == Context.UserLanguage).Select(e => e.Text).FirstOrDefault() : null,
				LastUpdate = x.UpdatedDate > x.CreatedDate ? x.UpdatedDate : x.CreatedDate
			})
			.Concat(Context.Set<AssetRelationEF>()
				.AsNoTracking()
				.Where(x => x.RelatedAssetId != null && assetIds.Contains(x.RelatedAssetId ?? Guid.Empty))
				.Select(x => new
				{
					AssetId = x.RelatedAssetId!.Value,
					RelationSide = "Child",
					OrganizationId = x.RelatedAssetId == null ? Guid.Empty : x.AssetId == null ? Guid.Empty : x.AssetId == Guid.Empty ? Guid.Empty : Guid.Empty,
					OrganizationName = (string?)null,
					OrganizationCode = (string?)null,
					RelationTypeName = x.RelationType != null ? x.RelationType.Name.Entries.Where(e => e.LanguageCode == Context.UserLanguage).Select(e => e.Text).FirstOrDefault() : null,
					RelationContextName = x.AssetRelationContext != null ? x.AssetRelationContext.Name.Entries.Where(e => e.LanguageCode == Context.UserLanguage).Select(e => e.Text).FirstOrDefault() : null,
					LastUpdate = x.UpdatedDate > x.CreatedDate ? x.UpdatedDate : x.CreatedDate
				}))
			.ToListAsync();

		var relationsByAssetId = relations
			.GroupBy(x => x.AssetId)
			.ToDictionary(x => x.Key, x => x.ToList());

		foreach (var asset in assets)
		{
			if (!relationsByAssetId.TryGetValue(asset.Id, out var assetRelations))
			{
				continue;
			}

			// The sort is by code, then name, then type. Rows from the related side have null code
			// and name, so with the default comparer they sort before the owning-side rows.
			assetRelations = assetRelations
				.OrderBy(x => x.OrganizationCode)
				.ThenBy(x => x.OrganizationName)
				.ThenBy(x => x.RelationTypeName)
				.ToList();

			// Each line is code, name, an empty field and a label, joined by spaces. The empty
			// field means code and name are followed by two spaces, and a missing code or name
			// still leaves its separator. Rows seen from the related side ("Child") get the
			// inverse label: a "Runs on" row stored on another asset shows here as "Hosts". Names
			// outside the table become "Related by <name>". When the type name is missing, only a
			// context named "Parent" gets a label, and every other row falls through to
			// "Unspecified relation".
			asset.RelationsFormatted = string.Join(Environment.NewLine, assetRelations.Select(x => string.Join(" ",
				x.OrganizationCode,
				x.OrganizationName,
				"",
				x.RelationTypeName switch
				{
					null when x.RelationContextName == "Parent" && x.RelationSide == "Parent" => "Parent",
					null when x.RelationContextName == "Parent" && x.RelationSide == "Child" => "Subordinate",
					not null when x.RelationSide == "Parent" => x.RelationTypeName,
					not null when x.RelationSide == "Child" => x.RelationTypeName switch
					{
						"Runs on" => "Hosts",
						"Hosts" => "Runs on",

						"Requires" => "Required by",
						"Required by" => "Requires",

						"Uses" => "Used by",
						"Used by" => "Uses",

						"Provides" => "Provided by",
						"Provided by" => "Provides",

						"Consumes" => "Consumed by",
						"Consumed by" => "Consumes",

						"Owns" => "Owned by",
						"Owned by" => "Owns",

						"Depends on" => "Dependency of",
						"Dependency of" => "Depends on",

						"Parent" => "Child",
						"Child" => "Parent",

						_ => "Related by " + x.RelationTypeName
					},
					_ => "Unspecified relation"
				})));

			// Machine-readable form of the same rows, separated by ';'. LastUpdate uses the
			// round-trip "O" format, so the value parses back exactly, e.g.
			// "Parent:ORG1:Uses:2024-01-02T03:04:05.0000000".
			asset.RelationsSummary = string.Join(";", assetRelations.Select(x =>
				$"{x.RelationSide}:{x.OrganizationCode}:{x.RelationTypeName}:{x.LastUpdate:O}"));
		}
	}
}
