/*
 * Repository for agent types that adds two lookups by SystemCode on top of the shared CRUD base.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AgentTypeDAORepository : CRUDDAORepository<AgentType, AgentTypeEF>
    {
        public AgentTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AgentTypeEF> GetEntityRepository()
        {
            return _context.AgentType;
        }

        public async Task<Guid?> GetAgentTypeIdBySystemCode(Guid v)
        {
            // Only the Id of the first match is selected. With no match, FirstOrDefaultAsync gives
            // the default value.
            var id = await _context.AgentType.Where(x => x.SystemCode == v).Select(x => x.Id).FirstOrDefaultAsync();
            // A Guid.Empty result, from no match or a stored empty Id, is turned into null so
            // callers can test for absence.
            return id == Guid.Empty ? null : id;
        }
        public async Task<bool> ExistsBySystemCode(Guid v)
        {
            // AnyAsync checks for existence in the database without loading the entity.
            return await _context.AgentType.AnyAsync(x => x.SystemCode == v);
        }
    }
}
