/*
 * Lists mobile-device profiles through the generic CRUD base, optionally narrowed to the profiles
 * linked to one agent.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

namespace Pelbefen.DataAccess.Core.Repositories;

public class MobileDeviceProfileDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDeviceProfile, MobileDeviceProfileEF>(context, mapper)
{
    protected override DbSet<MobileDeviceProfileEF> GetEntityRepository()
    {
        return _context.MobileDeviceProfile;
    }

    public async Task<DataAccessResult<MobileDeviceProfile>> GetAllAsync(DataQuery dataQuery, Guid? agentId = default)
    {
        IQueryable<MobileDeviceProfileEF> query = _context.MobileDeviceProfile;
        // A profile matches when at least one of its ProfileRelation rows has the given agent, so
        // each profile appears once however many links it has. With a null agentId, every profile
        // is returned.
        if (agentId.HasValue) query = query.Where(x => x.ProfileRelation.Any(y => y.AgentId == agentId.Value));
        return await base.GetAllAsync(query, dataQuery);
    }
}
