/*
 * Bulk setters that stamp one date column on a list of assets. Every setter passes a SetProperty
 * lambda, which picks the column, to ExecuteUpdateQueryAsync. That method filters the assets by id
 * and issues a single UPDATE, so each call is one round trip and involves no SaveChanges. Because
 * the change tracker is bypassed, assets already loaded in the same context keep their old values
 * until reloaded. Rows that a setter does not name are left untouched.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

#region == BaseDAORepository ==

public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{
    #region == Dates ==

    /// <summary>
    /// All Set...Async methods write the same value to one column on every listed asset through
    /// ExecuteUpdateQueryAsync.
    /// </summary>
    public async Task SetWarrantyExpiredAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.WarrantyExpired, dateTimeValue), assetIds);

    /// <summary>
    /// Each value is written exactly as given. Nothing here converts it to UTC or checks it against
    /// the asset's other dates, so the caller decides both the time zone and the consistency.
    /// </summary>
    public async Task SetExpiryDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.ExpiryDate, dateTimeValue), assetIds);

    public async Task SetSupportDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.SupportDate, dateTimeValue), assetIds);

    public async Task SetNextReviewDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.NextReviewDate, dateTimeValue), assetIds);

    public async Task SetLastReviewDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.LastReviewDate, dateTimeValue), assetIds);

    /// <summary>
    /// This has the same shape as the setters above. A caller that stamps LastSeenDate for many
    /// assets at once gives them all the identical moment.
    /// </summary>
    public async Task SetLastSeenDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.LastSeenDate, dateTimeValue), assetIds);

    public async Task SetLoanEndDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.LoanEndDate, dateTimeValue), assetIds);

    #endregion == Dates ==

    #region == Confirmations ==

    /// <summary>
    /// Only the date column is set. The matching ReceiptConfirmationById column, which the history
    /// grid reads, is not touched here.
    /// </summary>
    public async Task SetReceiptConfirmationAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.ReceiptConfirmationDate, dateTimeValue), assetIds);

    /// <summary>
    /// Only ReturnConfirmationDate is written; ReturnConfirmationById keeps whatever value it had.
    /// </summary>
    public async Task SetReturnConfirmationAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.ReturnConfirmationDate, dateTimeValue), assetIds);
    #endregion == InitalizeNavigationPropertyAsync ==


    #region == ExecuteUpdateQueryAsync ==

    /// <summary>
    /// Runs as one bulk UPDATE in the database without loading or tracking entities. Asset ids that
    /// do not exist are skipped. An empty list updates nothing.
    /// </summary>
    public async Task ExecuteUpdateQueryAsync(Action<UpdateSettersBuilder<AssetEF>> setters, List<Guid> assetIds)
        => await _context.Set<AssetEF>()
            .Where(x => assetIds.Contains(x.Id))
            .ExecuteUpdateAsync(setters);
    #endregion == ExecuteUpdateQueryAsync ==
}
#endregion == BaseDAORepository ==
