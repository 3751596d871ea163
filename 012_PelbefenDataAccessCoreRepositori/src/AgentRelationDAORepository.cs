/*
 * Maps the links between agents and conditional groups. It adds two group queries to the shared
 * CRUD base: one lists the ids of the agents in a group, and the other deletes chosen links from a
 * group.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AgentRelationDAORepository : CRUDDAORepository<AgentRelation, AgentRelationEF>
    {
        public AgentRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override DbSet<AgentRelationEF> GetEntityRepository() => _context.AgentRelation;
        public Task<List<Guid>> GetAgentIdsForAgentConditionalGroup(Guid agentConditionalGroupId)
            => GetEntityRepository().Where(x => x.AgentConditionalGroupId == agentConditionalGroupId).Select(x => x.AgentId).ToListAsync();
        /// <summary>
        /// ExecuteDeleteAsync runs a single DELETE in the database without loading rows or updating
        /// entities the context already tracks, and returns the count removed; an empty agentIds
        /// matches nothing and yields 0.
        /// </summary>
        public Task<int> RemoveAgentsFromConditionalGroup(Guid agentConditionalGroupId, params IEnumerable<Guid> agentIds)
            => GetEntityRepository().Where(x => x.AgentConditionalGroupId == agentConditionalGroupId && agentIds.Contains(x.AgentId)).ExecuteDeleteAsync();
    }
}
