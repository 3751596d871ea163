/*
 * For the given assets, finds the equipment transfer masters in which the current user is the
 * recipient of some transfer. It returns, per master id, the asset ids of that master's transfers
 * that have no date or are dated before now. Everything up to the grouping is composed as one
 * query over two views of AssetTransfer and one of Equipment.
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
        public async Task<Dictionary<Guid, List<Guid>>> GetAssetsEquipmentTransfersForUser(List<Guid> assetIds)
        {

            // The user's AD username is used as a LIKE pattern, so any % or _ characters in it act
            // as wildcards.
            var userAdUserName = _context.AdUsername ?? string.Empty;
            // The join with `at` gives one row for each of the user's matching transfers in the
            // master. If the user received several transfers in the same master, an asset can
            // therefore appear more than once in that master's list. Transfers dated in the future
            // are left out by the comparison with DateTime.UtcNow.
            var et =
                                         from t1 in _context.AssetTransfer.AsQueryable()
                                         join t2 in _context.Equipment.Where(x => assetIds.Contains(x.Id)) on t1.AssetId equals t2.Id
                                         join at in _context.AssetTransfer.Where(x => Microsoft.EntityFrameworkCore.EF.Functions.Like(x.RecipiantAdUserName, userAdUserName)) on t1.EquipmentMasterId equals at.EquipmentMasterId
                                         where !t1.TransferDate.HasValue || t1.TransferDate < DateTime.UtcNow
                                         select new { masterId = t1.EquipmentMasterId, assetId = t1.AssetId };

            // A null EquipmentMasterId never satisfies the SQL join equality, so .Value is only
            // read on masters that are set. An empty assetIds list gives an empty dictionary.
            return await et.GroupBy(x => x.masterId.Value)
                    .Select(x => new KeyValuePair<Guid, List<Guid>>(x.Key, x.Select(x => x.assetId).ToList()))
                    .ToDictionaryAsync(x => x.Key, x => x.Value);
        }
    }
}
