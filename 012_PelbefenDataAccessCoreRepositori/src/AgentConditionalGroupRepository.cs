/*
 * Gives access to agent conditional groups through the generic CRUD base. It adds two direct
 * queries on a group's stored AgentCount: one overwrites it in the database and the other reads
 * it.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AgentConditionalGroupRepository : CRUDDAORepository<AgentConditionalGroup, AgentConditionalGroupEF>
    {
        public AgentConditionalGroupRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override DbSet<AgentConditionalGroupEF> GetEntityRepository()
        {
            return _context.AgentConditionalGroup;
        }

        /// <summary>
        /// Runs the UPDATE immediately without loading the group. The result is the number of rows
        /// changed, so 0 means no group has that id.
        /// </summary>
        public Task<int> UpdateAgentConditionalGroupAgentCount(Guid id, int count)
        {
            return GetEntityRepository()
                .Where(x => x.Id == id)
                .ExecuteUpdateAsync(y => y.SetProperty(x => x.AgentCount, count));
        }

        /// <summary>
        /// Reads only the count column. An unknown id also yields 0, the default for int, so it
        /// looks the same as a stored zero.
        /// </summary>
        public Task<int> GetAgentConditionalGroupAgentCount(Guid id)
        {
            return GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.Id == id)
                .Select(x => x.AgentCount)
                .FirstOrDefaultAsync();
        }
    }
}
