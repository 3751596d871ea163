/*
 * Cleans up and updates agent data through the shared EF Core `_context`, and maps entities to the
 * domain `Agent` with `mapper`. It deletes an agent's older mobile SIM scans, notifications and
 * data-transfer records by loading them, marking them for removal and saving. Other members look
 * agents up by external key or by a caller predicate that skips liquidated agents. Bulk updates
 * use `ExecuteUpdateAsync`, which writes straight to the database, skipping the change tracker and
 * any later `SaveChangesAsync`.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
    {
        #region Mobile device data

        public async Task RemoveOldScanMobileDeviceSIM(Guid agentId)
        {
            // The agent's latest hardware SIM scan id is read first, so every other scan for that
            // agent is removed and only the latest one survives.
            var lastId = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.LastScanMobileDeviceHardwareSIMId).FirstOrDefaultAsync();

            List<ScanMobileDeviceHardwareSIMEF> sims = await _context.ScanMobileDeviceHardwareSIM.Where(x => x.AgentId == agentId && x.Id != lastId).ToListAsync();
            foreach (var sim in sims)
            {
                // Each old scan's SIM detail rows are marked for removal along with their parent
                // scan. This costs one query per old scan, and nothing is written until the single
                // save below.
                var simInfo = await _context.ScanMobileDeviceSIM.Where(x => x.ScanMobileDeviceHardwareSIMId == sim.Id).ToListAsync();
                foreach (var l in simInfo)
                {
                    _context.ScanMobileDeviceSIM.Remove(l);
                }
                _context.ScanMobileDeviceHardwareSIM.Remove(sim);
            }
            // One save commits every removal gathered in the loops; it still runs when no old
            // scans were found.
            await this._context.SaveChangesAsync();
        }

        /// <summary>
        /// The cutoff is strict, so a notification dated exactly at `olderThan` is kept.
        /// </summary>
        public async Task RemoveOldMobileDeviceNotificationHistory(Guid agentId, DateTime olderThan)
        {
            var items = await _context.MobileDeviceNotification.Where(x => x.AgentId == agentId && x.NotificationDate < olderThan).ToListAsync();
            // Saving only when rows matched spares a database round trip when there is nothing to
            // delete.
            if (items != null && items.Count > 0)
            {
                _context.MobileDeviceNotification.RemoveRange(items);
                await _context.SaveChangesAsync();
            }
        }

        public async Task RemoveOldMobileDeviceDataTransferHistory(Guid agentId, DateTime olderThan)
        {
            // Same pattern as the notification cleanup, but keyed on `TransferDate`; a record
            // dated exactly at the cutoff stays.
            var items = await _context.MobileDeviceDataTransfer.Where(x => x.AgentId == agentId && x.TransferDate < olderThan).ToListAsync();
            if (items != null && items.Count > 0)
            {
                _context.MobileDeviceDataTransfer.RemoveRange(items);
                await _context.SaveChangesAsync();
            }
        }

        #endregion

        public bool ExistsByExternalKey(string externalKey)
        {
            return _context.Agent.Any(x => x.ExternalKey == externalKey);
        }

        #region GetByExternalKeyAsync

        // https://stackoverflow.com/questions/19314677/converting-from-iqueryable-to-idbset
        public async Task<DataAccessResult<Agent>> GetByExternalKeyAsync(string externalKey, params Expression<Func<AgentEF, object>>[] includes)
        {
            var query = _context.Agent.AsQueryable();
            if (includes != null)
            {
                // Each include is chained onto the query in order; two includes give
                // `query.Include(a).Include(b)`. An empty array, as with no arguments, leaves the
                // query unchanged.
                query = includes.Aggregate(query, (current, include) => current.Include(include));
            }
            var result = await query.FirstOrDefaultAsync(x => x.ExternalKey == externalKey);

            // The first matching entity is mapped to a domain `Agent`; when nothing matches, the
            // result wraps null instead.
            return new DataAccessResult<Agent>(result == null ? null : mapper.Map<Agent>(result));
        }

        #endregion

        #region Agent GetById

        public async Task<Agent> GetAgentExcludedLiquidated(Expression<Func<AgentEF, bool>> expression)
        {
            var query = _context.Agent as IQueryable<AgentEF>;
            // Rows that have any `LiquidatedDate` are dropped before the caller's predicate is
            // added, so both conditions must hold.
            query = query.Where(x => !x.LiquidatedDate.HasValue);
            query = query.Where(expression);

            // The filtered query goes through the base `GetAllAsync` with a fresh `DataQuery`, and
            // only the first returned agent is kept, or null if none.
            var result = await base.GetAllAsync(query, new DataQuery());
            return result.Data.FirstOrDefault();
        }

        #endregion

        #region ExistsWithIgnoreQueryFilters

        public async Task<bool> ExistsWithIgnoreQueryFilters(Guid id)
        {
            // Query filters are bypassed, so the context's DralaDexId is reapplied by hand to
            // stay within the current scope.
            return await GetEntityRepository().IgnoreQueryFilters().Where(x => x.DralaDexId == _context.DralaDexId).AnyAsync(x => x.Id == id);
        }

        #endregion

        #region GetAll
        #region Agent Wrappers For Perfomances CRUD Level

        /// <summary>
        /// The raw `DbSet` is exposed so the set-based updates below can query it directly.
        /// </summary>
        public DbSet<AgentEF> EFContext => _context.Agent;

        #endregion

        #endregion

        public async Task<bool> UpdateLastSeenDateAgents(List<int> agentIds)
        {
            // Agents are matched on the integer `ITMAgentId`; ids with no agent are skipped. The
            // return is true when at least one row changed, so an empty list gives false. The
            // timestamp is the application's current UTC time.
            return await GetEntityRepository().Where(x => agentIds.Contains(x.ITMAgentId)).ExecuteUpdateAsync(x => x.SetProperty(x => x.IsActive, true).SetProperty(x => x.LastSeenDate, DateTime.UtcNow)) > 0;
        }


        #region UpdateSessionAgent
        /// <summary>
        /// Atualiza as informaçoes da sessão o Agent existe
        /// </summary>
        public async Task<bool> UpdateSessionAgent(Guid agentId, WindowsSessionDto s)
        {
            // The agent is reactivated in one UPDATE that also nulls both archiving and both
            // liquidation fields. The method returns true only if a row with that `Id` exists.
            var result = await this.EFContext.Where(x => x.Id == agentId).ExecuteUpdateAsync(updates => updates
                                                                                       .SetProperty(s => s.IsActive, true)
                                                                                       .SetProperty(s => s.ArchivingDate, (DateTime?)null)
                                                                                       .SetProperty(s => s.ArchivingById, (Guid?)null)
                                                                                       .SetProperty(s => s.LiquidatedDate, (DateTime?)null)
                                                                                       .SetProperty(s => s.LiquidatedById, (Guid?)null)) > 0;

            return result;
        }

        #endregion

        #region UpdateTeamViewerId
        /// <summary>
        /// Atualiza o campo TeamViewerId do Agent existente
        /// </summary>
        public async Task<bool> UpdateTeamViewerId(int agentId, string teamViewerId)
        {
            // The integer argument is matched against `ITMAgentId`, not `Id`. Every agent with
            // that value gets the new `TeamViewerId`, and the method returns false when none
            // match.
            var result = await this.EFContext.Where(x => x.ITMAgentId == agentId).ExecuteUpdateAsync(updates => updates
                                                                                        .SetProperty(s => s.TeamViewerId, teamViewerId)) > 0;
            return result;
        }
        #endregion

        #region Vulnerability

        public async Task ClearVulnerabilityInfoForAllAsync()
        {
            // Every agent visible through the entity repository is loaded. Its vulnerability flag
            // is reset to false and its maximum score to 0 on the tracked instances.
            var agents = await GetEntityRepository().ToListAsync();

            foreach (var agent in agents)
            {
                agent.IsAnyVulnerabilities = false;
                agent.VulnerabilityMaxScore = 0;
            }

        }

        #endregion
    }
}
