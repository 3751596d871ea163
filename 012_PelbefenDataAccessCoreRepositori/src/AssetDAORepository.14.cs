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

    public async Task SetExpiryDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.ExpiryDate, dateTimeValue), assetIds);

    public async Task SetSupportDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.SupportDate, dateTimeValue), assetIds);

    public async Task SetNextReviewDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.NextReviewDate, dateTimeValue), assetIds);

    public async Task SetLastReviewDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.LastReviewDate, dateTimeValue), assetIds);

    public async Task SetLastSeenDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.LastSeenDate, dateTimeValue), assetIds);

    public async Task SetLoanEndDateAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.LoanEndDate, dateTimeValue), assetIds);

    #endregion == Dates ==

    #region == Confirmations ==

    public async Task SetReceiptConfirmationAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.ReceiptConfirmationDate, dateTimeValue), assetIds);

    public async Task SetReturnConfirmationAsync(List<Guid> assetIds, DateTime dateTimeValue)
        => await ExecuteUpdateQueryAsync((x) => x.SetProperty(x => x.ReturnConfirmationDate, dateTimeValue), assetIds);
    #endregion == GetDataListDtoAsync ==


    #region == InitalizeNavigationPropertyAsync ==
    /// <summary>
    /// Initialzies all navigation properties into a dto.
    /// Also writes the computed EAV properites into Values.
    /// LastCheck is loaded from the AssetLogs.
    /// </summary>
    /// <param name="dbEntities"></param>
    /// <param name="dtoEntities"></param>
    /// <param name="loadAssetLogLastCheck"></param>
    /// <returns></returns>
    public async Task InitalizeNavigationPropertyAsync(IQueryable<AssetEF> dbEntities, List<AssetGridInlineDto> dtoEntities, bool loadAssetLogLastCheck)
    {
        // The last-check view is read without a filter, and each DTO takes the first row with its
        // id.
        if (loadAssetLogLastCheck)
        {
            var assetLogLastCheck = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT *  FROM {RvwEntityFrameworkAutoIncludeNavigation.VwAllAssetLogLastCheck}",
                (q) => q.Select((row) => new { AssetId = (Guid)row["AssetId"], LastCheck = (DateTime?)row["LastCheck"], Username = (string?)row["Username"] })
            );
            dtoEntities.ForEach(x => x.LastAssetLogRefresh = assetLogLastCheck.FirstOrDefault(y => y.AssetId == x.Id)?.LastCheck);
        }

        // We materialize the query to not interfere with projection
        var loadedEntities = dbEntities.ToList();

        foreach (var item in dtoEntities)
        {
            if (item.Values == null) { item.Values = new(); } // Required to write NavProp values
            var urDefinition = loadedEntities.AsQueryable().FirstOrDefault(y => y.Id == item.Id);
            // Every DTO must have a matching entity with loaded Values. Otherwise the
            // null-forgiving dereference throws.
            foreach (var navProperty in urDefinition!.Values!.ToList())
            {
                item.Values[navProperty.AttributeBaseDefinition.SystemName] = navProperty.Value;
            }
        }

        var agetIds = dbEntities.Select(x => x.Id).ToList();
        if (agetIds.Count > 0)
        {
            var values = await dataAccess.ExecuteStoreQueryAsync($@"SELECT * FROM [dbo].[VwAll_Asset_Attributes] WHERE [AssetId] in ('{string.Join("', '", String.Join("', '", agetIds))}')",
                (q) => q.Select((row) => new { Guid = (Guid)row["AssetId"], SystemName = (String)row["SystemName"], Value = (String)row["Value"] })
            );

            // Groups rows by asset and then by attribute. Repeated attribute names are joined with
            // ',', so values "a" and "b" become "a,b".
            var attributevalues = values.Select((row) => new KeyValuePair<Guid, Dictionary<string, string?>>(
                        (Guid)row.Guid, new Dictionary<string, string?>() { { row.SystemName, row.Value } })
                    )
                    .GroupBy(d => d.Key)
                    .Select(d => new
                    {
                        Key = d.Key,
                        Items = d.SelectMany(d => d.Value).GroupBy(d => d.Key).Select(d => new { Key = d.Key, Min = String.Join(",", d.Select(d => d.Value).ToList()) })
                            .ToDictionary(d => d.Key, d => d.Min)!
                    })
                    .ToDictionary(d => d.Key, d => d.Items);

            foreach (var attVal in attributevalues)
            {
                var element = dtoEntities.FirstOrDefault(x => x.Id == attVal.Key);
                if (element is not null)
                {
                    // This replaces the whole dictionary, including the navigation values written
                    // above, for every asset that has attribute rows.
                    element.Values = attVal.Value;
                }
            }
        }
    }
    #endregion == InitalizeNavigationPropertyAsync ==


    #region == ExecuteUpdateQueryAsync ==

    /// <summary>
    /// Runs as one bulk UPDATE in the database without loading or tracking entities. Asset ids that
    /// do not exist are skipped. An empty list updates nothing.
    /// </summary>
    public async Task ExecuteUpdateQueryAsync(Action<UpdateSettersBuilder<AssetEF>> setters, List<Guid> assetIds)
        => await this.idbContext.Set<AssetEF>()
            .Where(x => assetIds.Contains(x.Id))
            .ExecuteUpdateAsync(setters);
    #endregion == ExecuteUpdateQueryAsync ==
}
#endregion == BaseDAORepository ==
