/*
 * Loads the leaf rows of an asset tree grid: the assets of one organization and one concrete asset
 * type, each wrapped as a node under that type's node. LoadTreeAssetsAsync drives the flow. It
 * resolves column visibility, checks the asset type, filters and sorts the query, projects the
 * rows in one database query, optionally fills the user-account text from the latest Windows
 * user-account scans, and builds the nodes. A single AssetTreeColumnVisibility instance is passed
 * through these steps, so optional columns and the extra scan lookup are only loaded when visible.
 * HasVisibleColumnStartingWith reads a JSON grid configuration to tell whether any column of a
 * field group is shown.
 */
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
	/// <summary>
	/// Returns the asset nodes for one organization and asset type, in the requested sort order.
	/// The type is validated before any asset row is read, so an unknown type or one with child
	/// types fails with InvalidOperationException rather than returning an empty list.
	/// </summary>
	private async Task<List<AssetTreeGridNodeDto>> LoadTreeAssetsAsync(IQueryable<AssetEF> matchingAssets, DataQuery dataQuery, Guid? organizationId, Guid assetTypeId)
	{
		// Loaded first because both the row projection and the user-account step read the same
		// flags.
		var visibility = await LoadAssetTreeColumnVisibilityAsync(dataQuery);
		await ValidateAssetTreeLeafTypeAsync(assetTypeId);

		// When organizationId is null, EF Core translates the comparison with a null parameter to
		// an IS NULL test, so the query selects assets that have no organization.
		var query = matchingAssets.Where(x => x.OrganizationId == organizationId && x.AssetType.Id == assetTypeId);
		// Client sorts apply only when the request carries at least one; a null request, null
		// sorts or an empty list fall back to the default order. Without client sorts, rows go by
		// Name, and Id breaks ties so that equal names still come back in a fixed order.
		query = dataQuery.DataSourceRequest?.Sorts is { Count: > 0 } sorts
			? query.ApplySorts(sorts)
			: query.OrderBy(x => x.Name).ThenBy(x => x.Id);

		var assets = await SelectTreeAssetRowsAsync(query, visibility);
		// Returning early skips the scan lookup and node building when nothing matched.
		if (assets.Count == 0)
		{
			return [];
		}

		// The scan data lives outside the projection, so it is fetched in a second step and only
		// if at least one user-account column is shown.
		if (visibility.AnyUserAccountsColumnVisible)
		{
			await PopulateTreeUserAccountsAsync(assets, visibility);
		}

		return CreateAssetTreeNodes(assets, organizationId, assetTypeId);
	}

	// The model keeps no per-user grid navigator options, so the default visibility applies and
	// every optional column stays unloaded.
	private Task<AssetTreeColumnVisibility> LoadAssetTreeColumnVisibilityAsync(DataQuery dataQuery)
		=> Task.FromResult(new AssetTreeColumnVisibility());

	/// <summary>
	/// True when the configuration's "columns" array has a visible entry whose field is the prefix
	/// itself or starts with the prefix plus a dot. For example, prefix "Agent" matches
	/// "Asset.Agent.LastIP" but not "AgentId". A null configuration, or a missing or non-array
	/// "columns", yields false, and entries that are not objects are ignored.
	/// </summary>
	private static bool HasVisibleColumnStartingWith(JObject? configuration, string prefix)
	{
		if (configuration?["columns"] is not JArray columns)
		{
			return false;
		}

		return columns
			.OfType<JObject>()
			.Any(column =>
			{
				// A missing or null field casts to null and is rejected on the next line.
				var field = (string?)column["field"];
				if (string.IsNullOrWhiteSpace(field)) return false;
				// Only one leading "Asset." is removed, so both "Asset.Agent.Name" and
				// "Agent.Name" compare as "Agent.Name".
				if (field.StartsWith($"{nameof(Asset)}.", StringComparison.Ordinal)) field = field.Substring($"{nameof(Asset)}.".Length);

				// A column without a "hidden" value, or with a null one, counts as visible; only
				// an explicit true hides it.
				return (field.Equals(prefix, StringComparison.Ordinal) ||
					field.StartsWith(prefix + ".", StringComparison.Ordinal)) &&
					!((bool?)column["hidden"] ?? false);
			});
	}

	/// <summary>
	/// Enforces two preconditions with untracked reads: the asset type must exist, and no other
	/// asset type may name it as its parent. Assets are therefore listed only under leaf types.
	/// </summary>
	private async Task ValidateAssetTreeLeafTypeAsync(Guid assetTypeId)
	{
		var assetType = await _context.Set<AssetCITypeEF>()
			.AsNoTracking()
			.FirstOrDefaultAsync(x => x.Id == assetTypeId);

		if (assetType == null)
		{
			throw new InvalidOperationException("Asset details can only be requested for concrete asset types.");
		}

		// Any child type, at any count, makes the requested type a branch, and the request is
		// refused.
		var hasConcreteChildren = await _context.Set<AssetCITypeEF>()
			.AsNoTracking()
			.AnyAsync(x => x.ParentId == assetTypeId);

		if (hasConcreteChildren)
		{
			throw new InvalidOperationException("The requested asset type is not a tree leaf type.");
		}
	}

	/// <summary>
	/// Projects each asset into a grid row in one query. Localized names take the entry whose
	/// LanguageCode equals the context's UserLanguage and become null when no entry matches.
	/// Optional references yield an empty string or null when their foreign key is null, so a
	/// missing organization, state or person shows empty. Each column behind a visibility flag is
	/// filled only when that flag is set; otherwise it gets an empty string or null.
	/// </summary>
	private async Task<List<AssetGridInlineDto>> SelectTreeAssetRowsAsync(IQueryable<AssetEF> query, AssetTreeColumnVisibility visibility)
	{
		// Guarantors joins, with ", ", the names of organizations related through a relation whose
		// context system code is Guarantor. The nested Agent row is built only when some agent
		// column is visible and the asset has an agent. Each of its fields is filled only when
		// AgentColumns holds the key built from nameof, such as "Agent.LastIP"; otherwise it gets
		// null or the default value.
		return await query
			.AsNoTracking()
			.Select(x => new AssetGridInlineDto
			{
				Id = x.Id,
				AssetTypeName = x.AssetType.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
				AssetTypeFullName = x.AssetType.FullPathName.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
				AssetTypeIconFileResourceId = x.AssetType.IconFileResourceId,
				AssetTypeIcon = x.AssetType.Icon,
				Name = x.Name,
				DNSName = x.DNSName,
				Description = x.Description,
				InventoryNo = x.InventoryNo,
				FinancialInventoryNo = x.FinancialInventoryNo,
				SerialNo = x.SerialNo,
				PartNo = x.PartNo,
				Vendor = x.Vendor,
				Model = x.Model,
				OrganizationName = x.OrganizationId != null ? x.Organization.Name : "",
				OrganizationCode = x.OrganizationId != null ? x.Organization.Code : "",
				AssetStateName = x.AssetStateId != null ? x.AssetState.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault() : "",
				AssetStateColor = x.AssetStateId != null ? x.AssetState.Color : "",
				AssetStateSystemCode = x.AssetStateId != null ? x.AssetState.SystemStateCode.ToString() : "",
				UsedById = x.UsedById,
				UsedByFullName = x.UsedById != null ? x.UsedBy.FirstName + " " + x.UsedBy.LastName : "",
				UsedByPhotoId = x.UsedById != null ? x.UsedBy.PhotoFileResourceId : null,
				ManagedById = x.ManagedById,
				ManagedByFullName = x.ManagedById != null ? x.ManagedBy.FirstName + " " + x.ManagedBy.LastName : "",
				ManagedByPhotoId = x.ManagedById != null ? x.ManagedBy.PhotoFileResourceId : null,
				Color = x.Color,
				AutoNumber = x.AutoNumber,
				CreatedBy = x.CreatedBy,
				CreatedDate = x.CreatedDate,
				UpdatedBy = x.UpdatedBy,
				UpdatedDate = x.UpdatedDate,
				OrganizationalStructuresFormatted = visibility.OrganizationalStructuresColumnVisible && x.OrganizationalStructureId != null ? x.OrganizationalStructure.Name : string.Empty,
				OrganizationalStructureFullName = visibility.OrganizationalStructuresColumnVisible && x.OrganizationalStructureId != null ? x.OrganizationalStructure.FullPathName : string.Empty,
				LicenseName = visibility.LicenseNameColumnVisible && x.LicenseInventoryId != null ? x.LicenseInventory.Name : string.Empty,
				SoftwareProductName = visibility.SoftwareProductNameColumnVisible && x.LicenseInventoryId != null && x.LicenseInventory.SoftwareProductId != null ? x.LicenseInventory.SoftwareProduct.Name : string.Empty,
				WarehouseName = visibility.WarehouseNameColumnVisible && x.WarehouseId != null ? x.Warehouse.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault() : string.Empty,
				InventoriedDate = visibility.InventoriedDateColumnVisible ? x.LastPhysicalInventory.InventoryStart : null,
				AgentId = x.AgentId,
				ITMAgentId = visibility.ItmAgentIdColumnVisible && x.AgentId != null ? x.Agent.ITMAgentId : null,
				Guarantors = visibility.GuarantorsColumnVisible ? string.Join(", ", x.AssetRelation.Where(r => r.AssetRelationContextId != null && r.AssetRelationContext.SystemCode == OrganizationRelationContextCode.Guarantor && r.OrganizationId != null).Select(r => r.Organization.Name)) : null,
				Agent = visibility.AgentColumns.Any() && x.AgentId != null ? new AgentGridInlineDto
				{
					Id = x.Agent.Id,
					CreatedDate = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.CreatedDate)}") ? x.Agent.CreatedDate : default,
					LastIP = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LastIP)}") ? x.Agent.LastIP : null,
					NetworkName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.NetworkName)}") ? x.Agent.NetworkName : null,
					AgentVersion = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.AgentVersion)}") ? x.Agent.AgentVersion : null,
					ServiceTag = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.ServiceTag)}") ? x.Agent.ServiceTag : null,
					HddSerialNumber = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.HddSerialNumber)}") ? x.Agent.HddSerialNumber : null,
					MotherBoardSerialNumber = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MotherBoardSerialNumber)}") ? x.Agent.MotherBoardSerialNumber : null,
					LastLoggedUserLogin = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LastLoggedUserLogin)}") ? x.Agent.LastLoggedUserLogin : null,
					LastSeenDate = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LastSeenDate)}") ? x.Agent.LastSeenDate : default,
					LastRebootTime = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LastRebootTime)}") ? x.Agent.LastRebootTime : null,
					FirstCheckInTime = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.FirstCheckInTime)}") ? x.Agent.FirstCheckInTime : null,
					LastCheckInTime = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LastCheckInTime)}") ? x.Agent.LastCheckInTime : null,
					Name = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.Name)}") ? x.Agent.Name : null,
					MotherBoardManufacturer = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MotherBoardManufacturer)}") ? x.Agent.MotherBoardManufacturer : null,
					MotherBoardModel = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MotherBoardModel)}") ? x.Agent.MotherBoardModel : null,
					MotherBoardVersion = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MotherBoardVersion)}") ? x.Agent.MotherBoardVersion : null,
					HddType = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.HddType)}") ? x.Agent.HddType : null,
					MemorySizeInMegabytes = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MemorySizeInMegabytes)}") ? x.Agent.MemorySizeInMegabytes : null,
					MemoryMaxSize = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MemoryMaxSize)}") ? x.Agent.MemoryMaxSize : null,
					MemorySlotsNumber = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MemorySlotsNumber)}") ? x.Agent.MemorySlotsNumber : null,
					InstallationId = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.InstallationId)}") ? x.Agent.InstallationId : null,
					ConnectionGatewayIP = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.ConnectionGatewayIP)}") ? x.Agent.ConnectionGatewayIP : null,
					DNSServer1 = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.DNSServer1)}") ? x.Agent.DNSServer1 : null,
					DNSServer2 = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.DNSServer2)}") ? x.Agent.DNSServer2 : null,
					DHCPServer = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.DHCPServer)}") ? x.Agent.DHCPServer : null,
					MacAddress = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.MacAddress)}") ? x.Agent.MacAddress : null,
					Model = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.Model)}") ? x.Agent.Model : null,
					Vendor = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.Vendor)}") ? x.Agent.Vendor : null,
					SerialNo = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.SerialNo)}") ? x.Agent.SerialNo : null,
					LoggedUser = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LoggedUser)}") ? x.Agent.LoggedUser : null,
					DomainControllerName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.DomainControllerName)}") ? x.Agent.DomainControllerName : null,
					IMEINo = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.IMEINo)}") ? x.Agent.IMEINo : null,
					OrganizationalStructureName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.OrganizationalStructureName)}") ? x.Agent.OrganizationalStructure.Name : null,
					ConfigurationGroupName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.ConfigurationGroupName)}") ? x.Agent.ConfigurationGroup.Name : null,
					UsedByFullName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.UsedByFullName)}") ? x.Agent.UsedBy.FullName : null,
					LastLoggedPersonFullName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LastLoggedPersonFullName)}") ? x.Agent.LastLoggedPerson.FullName : null,
					ArchivingDate = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.ArchivingDate)}") ? x.Agent.ArchivingDate : null,
					ArchivingByFullName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.ArchivingByFullName)}") ? x.Agent.ArchivingBy.FullName : null,
					LiquidatedDate = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LiquidatedDate)}") ? x.Agent.LiquidatedDate : null,
					LiquidatedByFullName = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.LiquidatedByFullName)}") ? x.Agent.LiquidatedBy.FullName : null,
					ChassisType = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.ChassisType)}") ? x.Agent.ChassisType : null,
					ChassisSerialNumber = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.ChassisSerialNumber)}") ? x.Agent.ChassisSerialNumber : null,
					TeamViewerId = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.TeamViewerId)}") ? x.Agent.TeamViewerId : null,
					WarrantyExpired = visibility.AgentColumns.Contains($"{nameof(Asset.Agent)}.{nameof(AgentGridInlineDto.WarrantyExpired)}") ? x.Agent.WarrantyExpired : null
				} : null
			})
			.ToListAsync();
	}

	/// <summary>
	/// Fills the three user-account strings on the rows in place. Agent ids are collected once and
	/// deduplicated, so the scan repository is queried a single time for all rows. Rows without an
	/// agent are left untouched.
	/// </summary>
	private async Task PopulateTreeUserAccountsAsync(List<AssetGridInlineDto> assets, AssetTreeColumnVisibility visibility)
	{
		var agentIds = assets
			.Where(x => x.AgentId != null)
			.Select(x => x.AgentId!.Value)
			.Distinct()
			.ToList();

		// With no agents among the rows, the scan query is skipped entirely.
		if (agentIds.Count == 0)
		{
			return;
		}

		// The scan repository is created over the same context and mapper, so it reads through the
		// same database context as the projection.
		var scanData = await new ScanWindowsUserAccountDAORepository(_context, mapper).GetAllLastForAgentIds(agentIds);
		// A lookup returns an empty sequence for an absent key, so an agent with no scan rows gets
		// empty strings rather than an exception.
		var scansByAgentId = scanData.ToLookup(x => x.AgentId);

		foreach (var asset in assets.Where(x => x.AgentId != null))
		{
			// Captions are sorted per asset before joining. For example, scans captioned "b" and
			// "a" produce AllUserAccounts "a,b".
			var userAccounts = scansByAgentId[asset.AgentId!.Value]
				.OrderBy(x => x.Caption)
				.ToList();

			// Each string is set only when its own column is visible and is null otherwise, even
			// if a sibling column triggered the lookup.
			asset.AllUserAccounts = visibility.AllUserAccountsColumnVisible
				? string.Join(",", userAccounts.Select(x => x.Caption))
				: null;

			// The allowed list takes accounts whose _Disallowed equals false, and the disallowed
			// list takes those equal to true, each joined with a comma.
			asset.AllowedUserAccounts = visibility.AllowedUserAccountsColumnVisible
				? string.Join(",", userAccounts.Where(x => x._Disallowed == false).Select(x => x.Caption))
				: null;

			asset.DisAllowedUserAccounts = visibility.DisAllowedUserAccountsColumnVisible
				? string.Join(",", userAccounts.Where(x => x._Disallowed == true).Select(x => x.Caption))
				: null;
		}
	}

	/// <summary>
	/// Wraps each row as a leaf node, keeping the query's order. Every node gets the same parent id
	/// from TypeNodeId for this organization and type, its own id from AssetNodeId, and HasChildren
	/// false, so the grid does not try to expand assets.
	/// </summary>
	private List<AssetTreeGridNodeDto> CreateAssetTreeNodes(List<AssetGridInlineDto> assets, Guid? organizationId, Guid assetTypeId)
	{
		var parentNodeId = TypeNodeId(organizationId, assetTypeId);
		return assets
			.Select(asset => new AssetTreeGridNodeDto
			{
				NodeId = AssetNodeId(organizationId, asset.Id),
				ParentNodeId = parentNodeId,
				Kind = AssetTreeNodeKind.Asset,
				OrganizationId = organizationId,
				AssetTypeId = assetTypeId,
				AssetId = asset.Id,
				Label = asset.Name,
				HasChildren = false,
				Asset = asset
			})
			.ToList();
	}
}
