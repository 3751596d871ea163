using AutoMapper;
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
        /// Only definitions linked to a task scheduler definition count as scheduled; dataQuery is
        /// applied on top of that filter.
        /// </summary>
        public Task<DataAccessResult<AgentTaskDefinition>> GetAllScheduled(DataQuery? dataQuery)
            => GetAllAsync(GetEntityRepository().Where(x => x.TaskSchedulerDefinitionId.HasValue), dataQuery);
    }
}
