using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Data;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{

    /// <summary>
    /// Saves the requested visible columns to the user's ASSET_PROTOCOL grid settings, then reads
    /// them back. Each column name is expected to carry the protocol relation prefix.
    /// </summary>
    public async Task<AssetTreeColumnVisibility> GetAssetTreeColumnVisibilityAsync(DataQuery dataQuery)
    {
        // appendStaticProperties adds the DTO's static properties to the list that is stored and
        // returned.
        var visibleColumns = GridSettings.UpsertGridSettings<AssetProtocolDto>(GridNameConstants.ASSET_PROTOCOL, this._user.Id, dataQuery.VisibleColumns, appendStaticProperties: true);
        var prefix = Pelbefen.Shared.Constants.BaseConstants.CommonDtoPropertyNames.ProtocolRelationPrefix;

        // Check if any protocol relation column is visible
        var selectableProps = typeof(AssetProtocolDto).GetSelectableProperties().ToList();
        // A person flag can be true only if some selectable property starts with that relation
        // prefix and is also visible.
        var hasUsedByPersonColumn = selectableProps.Any(p => p.Name.StartsWith($"{prefix}UsedBy", StringComparison.OrdinalIgnoreCase) && visibleColumns.Any(v => p.Name.IsMatchCaseInsensitive(v)));
        var hasManagedByPersonColumn = selectableProps.Any(p => p.Name.StartsWith($"{prefix}ManagedBy", StringComparison.OrdinalIgnoreCase) && visibleColumns.Any(v => p.Name.IsMatchCaseInsensitive(v)));
        var hasOldUsedByPersonColumn = selectableProps.Any(p => p.Name.StartsWith($"{prefix}OldUsedBy", StringComparison.OrdinalIgnoreCase) && visibleColumns.Any(v => p.Name.IsMatchCaseInsensitive(v)));

        // All name matches here ignore case. UsedByPersonName is also switched on by a visible
        // UsedBy.EmployeeId column.
        return new AssetTreeColumnVisibility
        {
            AssetTypeName = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.AssetTypeName)).IsMatchCaseInsensitive(v)),
            ProjectNo = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.ProjectNo)).IsMatchCaseInsensitive(v)),
            ManufacturerName = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.ManufacturerName)).IsMatchCaseInsensitive(v)),
            ModelNo = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.ModelNo)).IsMatchCaseInsensitive(v)),
            SerialNo = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.SerialNo)).IsMatchCaseInsensitive(v)),
            MacAddress = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.MacAddress)).IsMatchCaseInsensitive(v)),
            InventoryNo = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.InventoryNo)).IsMatchCaseInsensitive(v)),
            BarCode = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.BarCode)).IsMatchCaseInsensitive(v)),
            PurchasedDate = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.PurchasedDate)).IsMatchCaseInsensitive(v)),
            WarrantyExpirationDate = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.WarrantyExpirationDate)).IsMatchCaseInsensitive(v)),
            UsedByPersonName = hasUsedByPersonColumn && visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.UsedBy) + "." + nameof(PersonProtocolDto.Name)).IsMatchCaseInsensitive(v) || (prefix + nameof(AssetProtocolDto.UsedBy) + "." + nameof(PersonProtocolDto.EmployeeId)).IsMatchCaseInsensitive(v)),
            UsedByPersonEmail = hasUsedByPersonColumn && visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.UsedBy) + "." + nameof(PersonProtocolDto.Email)).IsMatchCaseInsensitive(v)),
            ManagedByPersonName = hasManagedByPersonColumn && visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.ManagedBy) + "." + nameof(PersonProtocolDto.Name)).IsMatchCaseInsensitive(v)),
            OldUsedByPersonName = hasOldUsedByPersonColumn && visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.OldUsedBy) + "." + nameof(PersonProtocolDto.Name)).IsMatchCaseInsensitive(v)),
            SiteName = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.SiteName)).IsMatchCaseInsensitive(v)),
            RoomName = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.RoomName)).IsMatchCaseInsensitive(v)),
            SpaceName = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.SpaceName)).IsMatchCaseInsensitive(v)),
            SectionName = visibleColumns.Any(v => (prefix + nameof(AssetProtocolDto.SectionName)).IsMatchCaseInsensitive(v)),
        };
    }



    /// <summary>
    /// Fetches asset protocol data with optional filtering by specific asset IDs, issue associations or a used-by/managed-by person.
    /// </summary>
    /// <param name="selectedAssetIds">Optional list of specific asset IDs to filter by.</param>
    /// <param name="issueIds">Optional list of issue IDs to filter by asset relations.</param>
    /// <returns>List of AssetProtocolDto.</returns>
    public async Task<List<AssetProtocolDto>> GetAssetTreeProtocolAsync(List<Guid>? selectedAssetIds = null, List<Guid>? issueIds = null, int? top = null, Guid? userOrManagedByPersonId = null)
    {
        // Get the list of asset IDs to fetch
        List<Guid> assetIdsToFetch;

        // Only one source of ids is used, in this order of precedence: top, then issueIds, then
        // the person, then selectedAssetIds. An empty issueIds list falls through to the next
        // source.
        if (top.HasValue)
        {
            // Get top asset IDs
            assetIdsToFetch = await this._context.Asset
                .Select(x => x.Id)
                .Take(top.Value)
                .ToListAsync();
        }
        else if (issueIds != null && issueIds.Count > 0)
        {
            // Get unique asset IDs from IssueRelation table where IssueId matches any of the provided issues
            assetIdsToFetch = await this._context.IssueRelation
                .Where(x => x.IssueId.HasValue
                    && issueIds.Contains(x.IssueId.Value)
                    && x.AssetId.HasValue)
                .Select(x => x.AssetId!.Value)
                .ToListAsync();
        }
        else if (userOrManagedByPersonId.HasValue)
        {
            var personId = userOrManagedByPersonId.Value;

            // Assets that have a LiquidatedById are left out of a person's protocol.
            assetIdsToFetch = await this._context.Asset
                .Where(x => (x.UsedById == personId || x.ManagedById == personId) && !x.LiquidatedById.HasValue)
                .Select(x => x.Id)
                .ToListAsync();
        }
        else
        {
           // This branch may assign null; the check below turns null or an empty list into an
           // empty result.
           assetIdsToFetch = selectedAssetIds!;
            
        }

        // Returning early skips the child, person and previous-user lookups when there is nothing
        // to fetch.
        if (assetIdsToFetch == null || assetIdsToFetch.Count == 0)
        {
            return new List<AssetProtocolDto>();
        }

        // Get asset DTOs and filter to only protocol fields
        var protocols = await this.GetProtocolDataByIdsAsync(assetIdsToFetch);

        // Each protocol runs its own queries one after another, so the number of round trips grows
        // with the number of assets.
        foreach (var protocol in protocols)
        {
            var childIds = await GetRelatedChildAssetIds(protocol.Id);

            // ChildAssets is assigned only when at least one related id was returned; otherwise it
            // keeps its mapped value.
            if(childIds != null && childIds.Count > 0)
            {
                protocol.ChildAssets = await GetProtocolDataByIdsAsync(childIds);
            }

            // The assignment date is converted to the server's local time once, inside this loop.
            // A second conversion would shift it again.
            protocol.UsedByAssignmentDate = protocol.UsedByAssignmentDate?.ToLocalTime();
        }

        // The previous-user id must be set for every protocol before the loop below reads
        // OldUsedById.
        foreach (var protocol in protocols)
        {
            // Load UsedBy and ManagedBy data for each protocol
            if (protocol.UsedById.HasValue)
            {
                // A person record is fetched on every call, so the same person may be loaded
                // several times across assets.
                protocol.UsedBy = await GetPersonProtocolAsync(protocol.UsedById.Value);
            }
            if (protocol.ManagedById.HasValue)
            {
                protocol.ManagedBy = await GetPersonProtocolAsync(protocol.ManagedById.Value);
            }

            // Get the last assigned person
            protocol.OldUsedById = await GetLastOldUsedByIdByAssetId(protocol.Id);

        }

        foreach (var protocol in protocols)
        {
            // Load OldUsedBy data for each protocol

            if (protocol.OldUsedById != null)
            {
                protocol.OldUsedBy = await GetPersonProtocolAsync(protocol.OldUsedById.Value);
            }
          
        }
        return protocols;
    }


    /// <summary>
    /// This holds one visibility flag per protocol column; every flag is false by default.
    /// </summary>
    public struct AssetTreeColumnVisibility
    {
        public bool AssetTypeName { get; set; }
        public bool ProjectNo { get; set; }
        public bool ManufacturerName { get; set; }
        public bool ModelNo { get; set; }
        public bool SerialNo { get; set; }
        public bool MacAddress { get; set; }
        public bool InventoryNo { get; set; }
        public bool BarCode { get; set; }
        public bool PurchasedDate { get; set; }
        public bool WarrantyExpirationDate { get; set; }
        public bool UsedByPersonName { get; set; }
        public bool UsedByPersonEmail { get; set; }
        public bool ManagedByPersonName { get; set; }
        public bool OldUsedByPersonName { get; set; }
        public bool SiteName { get; set; }
        public bool RoomName { get; set; }
        public bool SpaceName { get; set; }
        public bool SectionName { get; set; }
    }
    }
