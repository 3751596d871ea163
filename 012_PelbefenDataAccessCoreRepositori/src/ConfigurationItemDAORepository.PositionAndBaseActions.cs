/*
 * Writes position, removal, liquidation and archiving changes for configuration items straight to
 * the database, and builds a case-insensitive name-to-id lookup for one item type. Each update
 * method filters by id and runs ExecuteUpdateAsync, which issues a single UPDATE without loading
 * or tracking entities. Success is reported as at least one affected row. Liquidation and
 * archiving skip rows that are already marked, so a repeat call returns false.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
    {
        public async Task<bool> UpdateConfigurationItemPosition(UpdateConfigurationItemPositionCommand dao)
        {
            var count = await this.GetEntityRepository()
                .Where(x => x.Id == dao.Id)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.Fixed, dao.PositionFixed)
                    .SetProperty(x => x.PositionX, dao.PositionX)
                    .SetProperty(x => x.PositionY, dao.PositionY));

            // False means no row matched the id, so nothing was changed.
            return count >= 1;
        }

        public async Task<Dictionary<string, Guid>> GetConfigurationItemIdsByName(Guid ciTypeId)
        {
            var items = await this._context.ConfigurationItem
                .Where(x => x.CITypeId == ciTypeId)
                .Select(x => new { x.Name, x.Id })
                .ToListAsync();

            // Names are trimmed and compared ignoring case, so " Server" and "server" share one
            // key. The query has no ordering, so when names collide, which id is kept is not
            // fixed.
            return items
                .GroupBy(x => x.Name.Trim(), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First().Id, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This method hides the inherited DeleteBase. It does not check for an earlier removal, so
        /// a repeat call overwrites the remover and date and still returns true. A null personId
        /// stores no remover.
        /// </summary>
        public new async Task<bool> DeleteBase(Guid configurationItemId, Guid? personId)
        {
            var count = await this.GetEntityRepository()
                .Where(x => x.Id == configurationItemId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.RemovedById, personId)
                    .SetProperty(x => x.RemovedDate, DateTime.UtcNow));

            return count >= 1;
        }
        public async Task<bool> LiquidateBase(Guid configurationItemId, Guid personId)
        {
            var count = await this.GetEntityRepository()
                .Where(x => x.Id == configurationItemId && x.LiquidatedById == null)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.LiquidatedDate, DateTime.UtcNow)
                    .SetProperty(x => x.LiquidatedById, personId));

            return count >= 1;
        }

        public async Task<bool> ArchiveBase(Guid configurationItemId, Guid personId)
        {
            var count = await this.GetEntityRepository()
                .Where(x => x.Id == configurationItemId && x.ArchivingById == null)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.ArchivingDate, DateTime.UtcNow)
                    .SetProperty(x => x.ArchivingById, personId));

            return count >= 1;
        }
    }
}
