/*
 * Looks up links between agents and mobile-device policies. It can return them as a list or answer
 * whether one exists, and both lookups match on the pair of agent id and policy id.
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

public class MobileDevicePolicyRelationDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDevicePolicyRelation, MobileDevicePolicyRelationEF>(context, mapper)
{
    protected override DbSet<MobileDevicePolicyRelationEF> GetEntityRepository()
    {
        return _context.MobileDevicePolicyRelation;
    }

    public Task<DataAccessResult<MobileDevicePolicyRelation>> GetAgentRelation(Guid agentId, Guid policyId)
    {
        // Returns all matching links, not just one, through the base GetAllAsync with a default
        // DataQuery.
        return GetAllAsync(_context.MobileDevicePolicyRelation.Where(x =>
            x.AgentId == agentId && x.MobileDevicePolicyId == policyId), new DataQuery());
    }

    public bool ExistsAgentPolicyRelation(Guid agentId, Guid policyId)
    {
        // Any runs synchronously, so the call blocks until the database answers whether such a
        // link exists.
        return _context.MobileDevicePolicyRelation.Any(x =>
            x.AgentId == agentId && x.MobileDevicePolicyId == policyId);
    }
}
