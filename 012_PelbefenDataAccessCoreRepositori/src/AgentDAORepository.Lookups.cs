/*
 * Read-only lookups over the Agent table that return one column, a count, a yes/no check or a
 * filtered agent list. Most methods filter by Id, AssetId or ITMAgentId, project one column and
 * take the first match with FirstOrDefaultAsync, so a missing row yields that column type's
 * default. Guid lookups turn that default into null, while string lookups pass null straight
 * through. The two list methods build an AgentEF query and hand it to the base repository's
 * GetAllAsync. No method here writes to the context.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Agent = Pelbefen.Domain.Entities.AgentsInventory.Agent;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
    {

        /// <summary>
        /// No ordering is applied, so if several agents share the asset, whichever row the database
        /// returns first wins.
        /// </summary>
        public async Task<Guid?> GetAgentIdByAssetId(Guid id)
        {

            var agentId = await _context.Agent.Where(x => x.AssetId == id).Select(x => x.Id).FirstOrDefaultAsync();

            // A Guid projection gives Guid.Empty when no row matches, so comparing with default
            // turns "not found" into null for callers that test HasValue.
            return agentId == default ? null : agentId;

        }

        public async Task<Guid?> GetAgentIdByUserLoginId(Guid userLoginId)
        {
                // The model keeps no login on the agent: the agent is matched by the user name it last saw logged on.
                var username = await _context.UserLogin.Where(x => x.Id == userLoginId).Select(x => x.Username).FirstOrDefaultAsync();
                // An unknown login id gives a null username, and the agent query is skipped.
                // AsNoTracking keeps the loaded agent out of the change tracker, since only its Id
                // is read.
                var agent = username == null ? null : await _context.Agent
                    .AsNoTracking()
                    .Where(x => x.LastLoggedUserLogin == username)
                    .FirstOrDefaultAsync();

            return agent == null ? null : agent.Id;

        }

        /// <summary>
        /// The query has no agent-type filter, so any agent carrying this ITMAgentId matches,
        /// whatever its type.
        /// </summary>
        public async Task<Guid?> GetWindowsAgentIdByITMId(int itmId)
        {
            var windowsAgentId = await _context.Agent.Where(x => x.ITMAgentId == itmId).Select(x => x.Id).FirstOrDefaultAsync();

            return windowsAgentId == default ? null : windowsAgentId;

        }

        public async Task<Guid?> GetDralaDexIdByITMId(int itmId)
        {

            // A missing agent and an agent whose DralaDexId equals the default both come back
            // as null.
            var horizonId = await _context.Agent.Where(x => x.ITMAgentId == itmId).Select(x => x.DralaDexId).FirstOrDefaultAsync();

            return horizonId == default ? null : horizonId;

        }

        /// <summary>
        /// Same null mapping as GetDralaDexIdByITMId, keyed by the agent's own Id.
        /// </summary>
        public async Task<Guid?> GetDralaDexIdByAgentId(Guid id)
        {

            var horizonId = await _context.Agent.Where(x => x.Id == id).Select(x => x.DralaDexId).FirstOrDefaultAsync();

            return horizonId == default ? null : horizonId;

        }

        public async Task<Guid?> GetAgentAssetIdWithIgnoreQueryFilters(Guid id)
        {
            // IgnoreQueryFilters drops the model's global query filters, so agents those filters
            // would normally hide are still found.
            var assetId = await _context.Agent.IgnoreQueryFilters().Where(x => x.Id == id).Select(x => x.AssetId).FirstOrDefaultAsync();
            return assetId == Guid.Empty ? default(Guid?) : assetId;

        }

        /// <summary>
        /// Returns null both when no agent matches and when the matching agent has no TeamViewerId.
        /// </summary>
        public async Task<string> GetAgentTeamViewerIdByITMId(int itmId)
        {
            var teamViewerId = await _context.Agent.Where(x => x.ITMAgentId == itmId).Select(x => x.TeamViewerId).FirstOrDefaultAsync();

            return teamViewerId;

        }

        public async Task<string> GetAgentTeamViewerId(Guid agentId)
        {

            var teamViewerId = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.TeamViewerId).FirstOrDefaultAsync();

            return teamViewerId;

        }

        public async Task<Guid?> GetLastSeenWindowsAgentIdByIPAddress(string ipAddress)
        {
            // Only active agents whose LastIP is an exact match are considered, newest
            // LastSeenDate first. If two active agents share an address, the one seen later is
            // returned.
            var windowsAgentId = await _context.Agent.Where(x => x.IsActive == true && x.LastIP == ipAddress).OrderByDescending(x => x.LastSeenDate).Select(x => x.Id).FirstOrDefaultAsync();

            return windowsAgentId == default ? null : windowsAgentId;
        }

        public async Task<DataAccessResult<Agent>> GetWindowsAgentByITMId(int itmId, DataQuery dataQuery = null)
        {
            // The query starts from the full Agent set and is narrowed to Windows agents with this
            // ITMAgentId. Paging and sorting come from the DataQuery inside the base GetAllAsync.
            IQueryable<AgentEF> filter = this._context.Agent;

            filter = filter.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows);

            filter = filter.Where(x => x.ITMAgentId == itmId);

            // A null dataQuery is replaced by a new default DataQuery, so the base method always
            // receives an instance.
            return await base.GetAllAsync(filter, dataQuery == null ? new DataQuery() : dataQuery);

        }

        public async Task<DataAccessResult<Agent>> GetWindowsAgentListByITMIds(List<int> itmIds, DataQuery dataQuery = null)
        {
            // Unlike the single-id version, there is no agent-type filter here, but agents with
            // RemovedDate set are left out. An empty itmIds list matches no rows.
            IQueryable<AgentEF> filter = this._context.Agent;

            filter = filter.Where(x => itmIds.Contains(x.ITMAgentId) && !x.RemovedDate.HasValue);

            return await base.GetAllAsync(filter, dataQuery == null ? new DataQuery() : dataQuery);

        }

        public async Task<int> GetTotalActiveAndroidAgents(int activationType)
        {
            // Counts Android agents that are active and whose MobileDeviceActivationType equals
            // the given value.
            var total = await _context.Agent.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeAndroid && x.IsActive && x.MobileDeviceActivationType == activationType).CountAsync();

            return total;

        }

        public async Task<int> GetTotalActiveWindowsAgents()
        {
            // The Windows counterpart of the Android count, with no activation-type filter.
            var total = await _context.Agent.Where(x => x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows && x.IsActive).CountAsync();

            return total;

        }

        public async Task<string> GetAgentFCMToken(Guid agentId)
        {
                // A null result means either no agent matched or the agent has no FCM token
                // stored.
                var fcmToken = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.FCMToken).FirstOrDefaultAsync();

            return fcmToken;

        }

        public async Task<string> GetAgentVersion(Guid agentId)
        {
                var version = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.AgentVersion).FirstOrDefaultAsync();

            return version;

        }

        public async Task<string> GetAgentLastIP(Guid agentId)
        {
                var version = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.LastIP).FirstOrDefaultAsync();

            return version;
        }

        public async Task<bool> GetConnectivityState(Guid agentId, int connectivityType)
        {
            // A device that has not reported its connectivity yet has no row: every state reads false.
            var query = _context.Agent.Where(x => x.Id == agentId && x.MobileDeviceConnectivityId != null);

            // Select the relevant column based on the connectivity type
            return connectivityType switch
            {
                0 => await query.Select(x => x.MobileDeviceConnectivity.IsWiFiEnabled).FirstOrDefaultAsync(),
                1 => await query.Select(x => x.MobileDeviceConnectivity.IsBluetoothEnabled).FirstOrDefaultAsync(),
                2 => await query.Select(x => x.MobileDeviceConnectivity.IsLocationEnabled).FirstOrDefaultAsync(),
                3 => await query.Select(x => x.MobileDeviceConnectivity.IsNFCEnabled).FirstOrDefaultAsync(),
                4 => await query.Select(x => x.MobileDeviceConnectivity.IsMobileDataEnabled).FirstOrDefaultAsync(),
                _ => false
            };
        }

        public async Task<List<string>> GetDistinctServiceTagList()
        {
            // Null and empty tags are excluded before Distinct runs. No ordering is applied, so
            // the list comes back in the database's order.
            var agentList = await _context.Agent.Where(x => !string.IsNullOrEmpty(x.ServiceTag))
                .Select(x => x.ServiceTag)
                .Distinct()
                .ToListAsync();

            return agentList;
        }

        public async Task<string> GetAgentName(Guid agentId)
        {

            var name = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.Name).FirstOrDefaultAsync();

            return name;

        }

        public async Task<string> GetAgentNetworkName(Guid agentId)
        {

            var networkName = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.NetworkName).FirstOrDefaultAsync();

            return networkName;

        }

        public async Task<string> GetAgentModel(Guid agentId)
        {

            var model = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.Model).FirstOrDefaultAsync();

            return model;

        }

        public async Task<string> GetAgentIMEINo(Guid agentId)
        {

            var imeiNo = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.IMEINo).FirstOrDefaultAsync();

            return imeiNo;

        }

        public async Task<string> GetAgentNameToIssueHistory(Guid agentId)
        {

            // The label is built in the projection as name, a space, network name, then LastIP in
            // brackets with no space before it. For example, Name "Desk", NetworkName "Lab" and
            // LastIP "x" give "Desk Lab[x]".
            var agent = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.Name + " " + x.NetworkName + "[" + x.LastIP + "]").FirstOrDefaultAsync();

            return agent;

        }

        public async Task<int?> GetITMAgentId(Guid agentId)
        {

            // ITMAgentId is an int column, so a missing agent comes back as 0 rather than null.
            var itmAgentId = await _context.Agent.Where(x => x.Id == agentId).Select(x => x.ITMAgentId).FirstOrDefaultAsync();

            return itmAgentId;

        }

        public async Task<bool> IsITMAgent(Guid agentId)
        {

            // A Windows agent counts as ITM-managed only when its ITMAgentId is positive;
            // IsPELBEFENAgent covers the other Windows agents, those with zero or less.
            return await _context.Agent.Where(x => x.Id == agentId && x.ITMAgentId > 0 && x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows).AnyAsync();

        }

        public async Task<bool> IsPELBEFENAgent(Guid agentId)
        {

            // Returns false for an unknown id and for agents that are not Windows agents. Together
            // with IsITMAgent, it splits every Windows agent into exactly one of the two groups.
            return await _context.Agent.Where(x => x.Id == agentId && x.ITMAgentId <= 0 && x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows).AnyAsync();

        }

        public async Task<bool> IsWindowsAgent(Guid agentId)
        {

            // True when the agent exists and its type carries the Windows system code, regardless
            // of ITMAgentId.
            return await _context.Agent.Where(x => x.Id == agentId && x.AgentType.SystemCode == SystemTypeCode.AgentTypeWindows).AnyAsync();

        }

    }
}
