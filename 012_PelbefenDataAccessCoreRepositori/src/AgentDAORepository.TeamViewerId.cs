/*
 * Writes an agent's TeamViewerId straight to the database as one bulk UPDATE, without going
 * through the change tracker, and reports whether any row changed.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
    {

        /// <summary>
        /// Matches on ITMAgentId, not the Guid Id; returns false when no agent has that ID.
        /// </summary>
        public async Task<bool> UpdateTeamViewerIdAsync(int agentId, string teamViewerId)
        {
            // ExecuteUpdateAsync runs at once and needs no SaveChanges. Agents already loaded in
            // this context keep their old TeamViewerId until they are reloaded.
            var totalUpdated = await GetEntityRepository()
                      .Where(x => x.ITMAgentId == agentId)
                      .ExecuteUpdateAsync(x => x
                      .SetProperty(x => x.TeamViewerId, teamViewerId));
            // If several agents share the same ITMAgentId, every one of them is updated and the
            // result is true.
            return totalUpdated > 0;
        }
    }
}
