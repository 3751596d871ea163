/*
 * Looks up links between agents and mobile-device profiles. By agent and profile id it returns the
 * links as a list or checks whether one exists. By profile type it answers whether an agent has
 * any profile of a given kind.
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

public class MobileDeviceProfileRelationDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDeviceProfileRelation, MobileDeviceProfileRelationEF>(context, mapper)
{
    protected override DbSet<MobileDeviceProfileRelationEF> GetEntityRepository()
    {
        return _context.MobileDeviceProfileRelation;
    }

    public Task<DataAccessResult<MobileDeviceProfileRelation>> GetAgentRelation(Guid agentId, Guid policyId)
    {
        // The argument named policyId is compared with MobileDeviceProfileId, so callers pass a
        // profile id here. All matching links are returned through the base GetAllAsync with a
        // default DataQuery.
        return GetAllAsync(_context.MobileDeviceProfileRelation.Where(x =>
            x.AgentId == agentId && x.MobileDeviceProfileId == policyId), new DataQuery());
    }

    public bool ExistsAgentProfileRelation(Guid agentId, Guid policyId)
    {
        // Matches the same pair as GetAgentRelation, but runs synchronously as an existence check.
        return _context.MobileDeviceProfileRelation.Any(x =>
            x.AgentId == agentId && x.MobileDeviceProfileId == policyId);
    }

    public async Task<bool> AnyLocalizationProfileAssignedToAgent(Guid agentId)
    {
        // The filter follows the MobileDeviceProfile navigation to compare ProfileType, stored as
        // an int, with the enum value cast to int. AnyAsync only reports whether a row exists and
        // loads none.
        return await _context.MobileDeviceProfileRelation.Where(x =>
            x.AgentId == agentId && x.MobileDeviceProfile.ProfileType == (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.Localization).AnyAsync();
    }

    public async Task<bool> AnyKioskProfileAssignedToAgent(Guid agentId)
    {
        // Follows the same pattern as the localization check, using the KioskMode type.
        return await _context.MobileDeviceProfileRelation.Where(x =>
            x.AgentId == agentId && x.MobileDeviceProfile.ProfileType == (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.KioskMode).AnyAsync();
    }

    public async Task<bool> AnyAPNProfileAssignedToAgent(Guid agentId)
    {
        // Follows the same pattern again, for the APN profile type.
        return await _context.MobileDeviceProfileRelation.Where(x =>
            x.AgentId == agentId && x.MobileDeviceProfile.ProfileType == (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.APN).AnyAsync();
    }
}
