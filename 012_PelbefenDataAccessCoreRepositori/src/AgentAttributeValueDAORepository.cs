/*
 * Stores the attribute values attached to agents in the AgentAttributeValue set, on top of the
 * generic CRUD base. Inserts link each value to its agent by id. Reads return the values of one
 * attribute for one agent without change tracking, and one value's string can be rewritten
 * directly in the database.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.CMDB.Agents;
using AutoMapper;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AgentAttributeValueDAORepository : CRUDDAORepository<AgentAttributeValue, AttributeValueEF<AgentEF>>
    {
        public AgentAttributeValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// This only starts tracking the new entity, and nothing is written until the context is
        /// saved. ParentId is set from dao.Parent.Id after mapping, so Parent must not be null.
        /// </summary>
        override public Task AddAsync(AgentAttributeValue dao)
        {
            var entity = MapDAO(dao);
            entity.ParentId = dao.Parent.Id;
            return GetEntityRepository().AddAsync(entity).AsTask();
        }

        protected override DbSet<AttributeValueEF<AgentEF>> GetEntityRepository()
        {
            return _context.AgentAttributeValue;
        }

        public async Task<List<AgentAttributeValue>> GetAllForAgentAndAttribute(Guid agentId, Guid attributeDefinitionId)
        {
            var query = _context.AgentAttributeValue
                .Where(x => x.ParentId == agentId)
                .Where(x => x.DefinitionId == attributeDefinitionId)
                .AsNoTracking();

            // Both filters are applied before the base's GetAllAsync runs, and it is given a new,
            // unconfigured DataQuery.
            var result = await GetAllAsync(query, new Pelbefen.Utilities.DataQueries.DataQuery());

            return result.Data;
        }

        /// <summary>
        /// Lightweight targeted update for a single string value — avoids full entity fetch and change tracking.
        /// </summary>
        public async Task UpdateStringValueAsync(Guid valueId, string stringValue)
        {
            // ExecuteUpdateAsync sends one UPDATE at once, apart from SaveChangesAsync, so any
            // entity this context already tracks keeps its old StringValue.
            await GetEntityRepository()
                .Where(x => x.Id == valueId)
                .ExecuteUpdateAsync(x => x.SetProperty(y => y.StringValue, stringValue));
        }
    }
}
