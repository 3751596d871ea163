/*
 * Lists mobile-device policies through the generic CRUD base, optionally narrowed to the policies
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

public class MobileDevicePolicyDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDevicePolicy, MobileDevicePolicyEF>(context, mapper)
{
    protected override DbSet<MobileDevicePolicyEF> GetEntityRepository()
    {
        return _context.MobileDevicePolicy;
    }

    public async Task<DataAccessResult<MobileDevicePolicy>> GetAllAsync(DataQuery dataQuery, Guid? agentId = default)
    {
        IQueryable<MobileDevicePolicyEF> query = _context.MobileDevicePolicy;
        // A policy matches when at least one of its PolicyRelation rows has the given agent, so
        // each policy appears once however many links it has. With a null agentId, every policy is
        // returned.
        if (agentId.HasValue) query = query.Where(x => x.PolicyRelation.Any(y => y.AgentId == agentId.Value));
        return await base.GetAllAsync(query, dataQuery);
    }
}
