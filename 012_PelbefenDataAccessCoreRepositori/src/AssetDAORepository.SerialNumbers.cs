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

    /// <summary>
    /// Ids of the product's assets whose serial number is one of the semicolon-separated
    /// numbers given (trimmed, compared ignoring case); none when no number is given.
    /// </summary>
    public async Task<List<Guid>> GetAssetIdsByProductIdAndSerialNoAsync(Guid productId, string? serialNumbers)
    {
        var serialNos = (serialNumbers ?? string.Empty)
            .Split(';')
            .Select(x => x.Trim().ToUpper())
            .Where(x => x.Length > 0)
            .Distinct()
            .ToList();
        if (serialNos.Count == 0)
            return [];

        return await _context.Asset
            .Where(x => x.ProductId == productId && x.SerialNo != null && serialNos.Contains(x.SerialNo.ToUpper()))
            .Select(x => x.Id)
            .ToListAsync();
    }
}
