/*
 * Stores agent task definitions through the shared CRUD base. Removal first loads a definition's
 * target rows so EF's cascade reaches them. Listing can be narrowed to scheduled definitions, then
 * shaped by an optional DataQuery via GetAllAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AgentTaskDefinitionRepository : CRUDDAORepository<AgentTaskDefinition, AgentTaskDefinitionEF>
    {
        public AgentTaskDefinitionRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override Microsoft.EntityFrameworkCore.DbSet<AgentTaskDefinitionEF> GetEntityRepository() => _context.AgentTaskDefinition;

        /// <summary>
        /// The definition's targets go with it (a cascade in the model), which EF carries out on
        /// the targets it has loaded.
        /// </summary>
        public override async Task RemoveAsync(Guid id)
        {
            // LoadAsync returns nothing and only attaches the matching targets to the context. It
            // must run before the base removal so they are tracked when the definition goes.
            await _context.AgentTaskDefinitionTarget.Where(x => x.AgentTaskDefinitionId == id).LoadAsync();
            await base.RemoveAsync(id);
        }
        /// <summary>
        /// A definition counts as scheduled when TaskSchedulerDefinitionId is non-null; this filter
        /// is applied before the DataQuery.
        /// </summary>
        public Task<DataAccessResult<AgentTaskDefinition>> GetAllScheduled(DataQuery? dataQuery)
            => GetAllAsync(GetEntityRepository().Where(x => x.TaskSchedulerDefinitionId.HasValue), dataQuery);
    }
}
