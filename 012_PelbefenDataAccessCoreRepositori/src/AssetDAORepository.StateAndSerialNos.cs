/*
 * Changes an asset's state and records the change in asset history, and checks whether serial
 * numbers are used by another asset that is not liquidated. The history entry is saved only after
 * the asset save reports changed rows.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset, AssetEF>
    {

        public async Task<int> UpdateAssetState(Guid assetId, Guid? assetStateId, Guid? callingIdentityId)
        {
            var asset = await GetEntityRepository().FindAsync(assetId);
            var oldAssetStateId = asset.AssetStateId;
            asset.AssetStateId = assetStateId;
            // A zero count from this save means nothing changed, so no history is written and 0 is
            // returned.
            if ((await _context.SaveChangesAsync()) != 0)
            {
                string oldStateName = string.Empty;
                if (oldAssetStateId.HasValue)
                {
                    // State names come from the context's user language; a null state id leaves
                    // the name as an empty string.
                    oldStateName = _context.AssetState.Where(x => x.Id == oldAssetStateId).Select(x => x.Name.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefault();
                }
                var assetStateAttributeId = await this.QueryAttributeDefinitionId(SystemAttributeCode.AssetState);
                string stateName = string.Empty;
                if (assetStateId.HasValue)
                {
                    stateName = _context.AssetState.Where(x => x.Id == assetStateId).Select(x => x.Name.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text).FirstOrDefault();
                }
                var history = this.PrepareAssetHistory(assetId, assetStateAttributeId, oldAssetStateId, oldStateName, assetStateId, stateName, AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(history);
                var updateCount = await _context.SaveChangesAsync();
                return updateCount;
            }
            return 0;
        }
        public async Task<bool> DoesSerialNosExist(Guid id, string? value)
        {

            List<string> ts(string? value)
            {
                // For example, "ab; ;Cd" yields ["AB", "CD"]. A null value yields null, which is
                // replaced by an empty list below, so the query then matches nothing.
                return value?.Split(';').Select(x => x.Trim().ToUpper()).Where(x => x.Length > 0).ToList();
            }

            var serialNos = ts(value) ?? new List<string>();


            // The asset being checked is excluded by its id. A null stored SerialNo becomes an
            // empty string before uppercasing, and each stored value is matched whole against the
            // list.
            return await _context.Asset.AnyAsync(x => x.Id != id && serialNos.Contains((x.SerialNo + "").ToUpper()) && !x.LiquidatedDate.HasValue);
        }
    }
}
