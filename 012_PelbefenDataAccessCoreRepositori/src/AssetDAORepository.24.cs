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

 
 


    /// <summary>
    /// Checks if any of the given SerialNo values already exist for another asset (excluding the given id).
    /// </summary>
    /// <param name="id">The asset ID to exclude from the check (use Guid.Empty for new assets).</param>
    /// <param name="value">Semicolon-separated list of serial numbers to check.</param>
    /// <returns>List of conflicting serial numbers found in the database.</returns>
    public async Task<List<string>> CheckSerialNumberConflicts(Guid id, string? value)
    {
        // A null input gives an empty list, so the query matches nothing and returns an empty
        // list. Each entry is trimmed and upper-cased, so " ab1;AB2 " becomes ["AB1", "AB2"].
        // Duplicates and empty entries are kept as they are.
        var serialNos = value?
            .Split(';')
            .Select(x => x.Trim().ToUpper())
            .ToList() ?? new List<string>();


         // Only assets without a liquidation date count as conflicts, and the asset being edited
         // is excluded by id. Null SerialNo values are turned into an empty string before
         // upper-casing, so a blank entry in the input can match assets that have no serial
         // number.
         return await this._context.Asset
            .Where(x => x.Id != id && serialNos.Contains((x.SerialNo+"").ToUpper()) && !x.LiquidatedDate.HasValue)
            .Select(x => x.SerialNo)
            .ToListAsync();
    }

}
