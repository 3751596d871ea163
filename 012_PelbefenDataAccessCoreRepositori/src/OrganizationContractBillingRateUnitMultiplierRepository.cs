/*
 * Reads billing rate unit multipliers through Entity Framework Core, with the generic base class
 * working on the set returned by GetEntityRepository. It also finds the highest multiplier a
 * person reaches through their user groups and checks whether user groups or issue work logs
 * reference a multiplier.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;

namespace Pelbefen.DataAccess.Core.Repositories;

public class OrganizationContractBillingRateUnitMultiplierRepository : CRUDDAORepository<OrganizationContractBillingRateUnitMultiplier, OrganizationContractBillingRateUnitMultiplierEF>
{
    public OrganizationContractBillingRateUnitMultiplierRepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<OrganizationContractBillingRateUnitMultiplierEF> GetEntityRepository()
    {
        return _context.OrganizationContractBillingRateUnitMultiplier;
    }

    public async Task<List<OrganizationContractBillingRateUnitMultiplierDto>> GetAllForList()
    {
        // The projection runs inside the query, so only these three columns are read rather than
        // whole entities.
        return await GetEntityRepository()
            .Select(x => new OrganizationContractBillingRateUnitMultiplierDto
            {
                Id = x.Id,
                Code = x.Code,
                Multiplier = x.Multiplier
            }).ToListAsync();
    }

    public async Task<OrganizationContractBillingRateUnitMultiplier?> GetMaxWorkTimeToBillingMultiplier(Guid personId)
    {
        // For example, a person in enabled groups with multipliers 1.0 and 1.5 and in a disabled
        // group with 2.0 gets 1.5. Groups without a multiplier id are skipped, and if nothing
        // matches the method returns null.
        var data = await _context.UserGroupMember
            .Where(x => x.PersonId == personId && !x.UserGroup.Disabled && x.UserGroup.OrganizationContractBillingRateUnitMultiplierId.HasValue)
            .Select(x => x.UserGroup.OrganizationContractBillingRateUnitMultiplier)
            .OrderByDescending(x => x.Multiplier)
            .FirstOrDefaultAsync();
        if (data == null)
            return null;
        // The fields are copied into a new domain object instead of returning the EF entity.
        return new OrganizationContractBillingRateUnitMultiplier
        {
            Id = data.Id,
            DralaDexId = data.DralaDexId,
            Code = data.Code,
            Multiplier = data.Multiplier,
        };
    }

    public async Task<bool> HasAnyUserGroupAssigned(Guid id)
    {
        // IgnoreQueryFilters makes rows hidden by the context's global query filters count as
        // references too.
        return await _context.UserGroup
                  .IgnoreQueryFilters()
                  .AnyAsync(x => x.OrganizationContractBillingRateUnitMultiplierId == id);
    }
    public async Task<bool> HasAnyIssueWorkLogAssigned(Guid id)
    {
        return await _context.IssueWorkLogs
                  .IgnoreQueryFilters()
                  .AnyAsync(x => x.OrganizationContractBillingRateUnitMultiplierId == id);
    }
}
