/*
 * Persists agent action definitions through the generic CRUD base over the shared EntityContext,
 * and turns removal into a soft delete that records who removed a row and when.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AgentActionDefinitionDAORepository : CRUDDAORepository<AgentActionDefinition, AgentActionDefinitionEF>
    {
        public AgentActionDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override DbSet<AgentActionDefinitionEF> GetEntityRepository()
        {
            return _context.AgentActionDefinition;
        }

        /// <summary>
        /// Stamps the current user id, full name and UTC time on the fetched record, saves it
        /// through EditAsync, and returns the count from SaveChangesAsync, so the row itself stays
        /// in the table.
        /// </summary>
        public override async Task<int> RemoveAsync(Guid id)
        {
            var action = (await GetAsync(id)).Data.FirstOrDefault();

            action.RemovedByUserId = await _context.QueryUserIdentityId();
            action.RemovedDate = DateTime.UtcNow;
            action.RemovedBy = await _context.QueryPersonFullName();

            await EditAsync(action);

            return await _context.SaveChangesAsync();
        }
    }
}
