using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentTaskScheduledLogDAORepository : CRUDDAORepository<AgentTaskScheduledLog, AgentTaskScheduledLogEF>
    {
        /// <summary>
        /// Returns null when no in-progress log exists for this agent and scheduled task. If
        /// several match, an arbitrary one is returned because no ordering is applied.
        /// </summary>
        public Task<Guid?> GetInProgressLogIdAsync(Guid agentId, Guid agentTaskScheduledId)
        {
            return GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.AgentId == agentId && x.AgentTaskScheduledId == agentTaskScheduledId && x.Status == AgentTasks.Status.EStatus.InProgress)
                .Select(x => (Guid?)x.Id)
                .FirstOrDefaultAsync();
        }
    }
}
