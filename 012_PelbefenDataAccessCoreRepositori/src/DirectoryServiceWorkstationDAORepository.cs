/*
 * Reads and updates directory-service workstation records through the generic CRUD base. Most
 * lookups narrow the workstation DbSet with a Where clause and then hand it to the base
 * GetAllAsync, usually with an empty DataQuery. The GetAllAsync(DataQuery) override adds filter
 * and sort handling for the virtual "ManagedBy.FullName" member, which is built from the manager's
 * first and last names. The disable and enable methods first collect matching ids, then change
 * those rows with a bulk update that bypasses the change tracker, so workstation entities already
 * tracked by the context keep their old values.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class DirectoryServiceWorkstationDAORepository : CRUDDAORepository<DirectoryServiceWorkstation, DirectoryServiceWorkstationEF>
{
    /// <summary>
    /// Grid member name that has no single column; it is resolved by the custom filter and sort
    /// providers below.
    /// </summary>
    private const string MANAGED_BY_FULL_NAME_ATTRIBUTE_NAME = "ManagedBy.FullName";

    public DirectoryServiceWorkstationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<DirectoryServiceWorkstationEF> GetEntityRepository() => _context.DirectoryServiceWorkstation;

    public Task<DataAccessResult<DirectoryServiceWorkstation>> GetByDomain(string domainWorkstationId)
    {
        // Both sides are upper-cased, so the object id match ignores letter case.
        return GetAllAsync(_context.DirectoryServiceWorkstation.Where(c => c.DirectoryServiceObjectId.ToUpper() == domainWorkstationId.ToUpper()), new DataQuery());
    }

    public override Task<DataAccessResult<DirectoryServiceWorkstation>> GetAllAsync(DataQuery dataQuery)
    {
        var query = GetEntityRepository();
        // The providers return an expression only for the full-name member and null for any other
        // member, which leaves those members to the builder's own handling.
        new DataFilterBuilder<DirectoryServiceWorkstationEF>()
            .AddFilterProvider(filter =>
            {
                if (filter.Member == MANAGED_BY_FULL_NAME_ATTRIBUTE_NAME)
                {
                    var filterValue = (filter.Value?.ToString() ?? "").ToUpper();
                    // The filter text must contain the manager's name, not the other way round:
                    // the filter "john smith" becomes "JOHN SMITH", which contains "SMITH", so a
                    // manager whose LastName is "Smith" matches.
                    return sources => filterValue.Contains(sources.ManagedBy!.FirstName.ToUpper()) || filterValue.Contains(sources.ManagedBy!.LastName.ToUpper());
                }

                return null;
            })
            .AddSortProvider(sort =>
            {
                if (sort.Member == MANAGED_BY_FULL_NAME_ATTRIBUTE_NAME)
                {
                    // Sorts by last name, then first name, joined with a space, for example "Smith
                    // John".
                    return sources => sources.ManagedBy!.LastName + " " + sources.ManagedBy!.FirstName;
                }

                return null;
            })
            .BuildAndApply(dataQuery.DataSourceRequest);

        return base.GetAllAsync(query, dataQuery);
    }

    public Task<DataAccessResult<DirectoryServiceWorkstation>> GetByOrganizationStrictureId(Guid? organizationStructureId, DataQuery dataQuery)
    {
        // Under EF Core null semantics, a null organizationStructureId selects workstations that
        // are attached to no structure.
        var query = _context.DirectoryServiceWorkstation.Where(x => x.OrganizationalStructureId == organizationStructureId);

        return base.GetAllAsync(query, dataQuery);
    }

    public Task<bool> IsAnyAttachedToOrganizationStructure(Guid organizationStructureId)
    {
        return _context.DirectoryServiceWorkstation.AnyAsync(x => x.OrganizationalStructureId == organizationStructureId);
    }

    public async Task<List<DirectoryServiceWorkstation>> GetAllInactiveByDomain(Guid domainId)
    {
        var query = _context.DirectoryServiceWorkstation.Where(x => x.DomainControllerId == domainId && x.Disabled);
        var result = await GetAllAsync(query, new DataQuery());

        return result.Data;
    }

    public Task<DataAccessResult<DirectoryServiceWorkstation>> GetAllActiveByDomains(List<Guid> domainIds)
    {
        // Rows whose DomainControllerId is null cannot be in domainIds, so they are left out.
        var query = _context.DirectoryServiceWorkstation.Where(x => domainIds.Contains((Guid)x.DomainControllerId) && x.Disabled == false);
        return GetAllAsync(query, new DataQuery());
    }

    public async Task<List<string>> GetAllWorkstationDirectoryServiceObjectIdsByDomainId(Guid domainControllerId, Guid configId)
    {
        // Null and empty object ids are filtered out, so the list holds only non-empty ids.
        return await GetEntityRepository()
            .Where(x => x.DomainControllerId == domainControllerId && x.DirectoryServiceSynchronizationConfigurationId == configId && !string.IsNullOrEmpty(x.DirectoryServiceObjectId))
            .Select(x => x.DirectoryServiceObjectId!)
            .ToListAsync();
    }

    public async Task MarkAsDisabledByDirectoryServiceObjectId(string objectId)
    {
        // The ids are loaded first so the method can return early when no workstation has this
        // object id. Otherwise every match is marked disabled and stamped with the current UTC
        // time.
        var workstationIds = await _context.DirectoryServiceWorkstation.Where(x => x.DirectoryServiceObjectId == objectId).Select(x => x.Id).ToListAsync();
        if (!workstationIds.Any())
        {
            return;
        }

        await _context.DirectoryServiceWorkstation
            .Where(x => workstationIds.Contains(x.Id))
            .ExecuteUpdateAsync(x => x
                .SetProperty(w => w.Disabled, true)
                .SetProperty(w => w.DisabledDate, DateTime.UtcNow));
    }

    public async Task UnMarkDisabledByDirectoryServiceObjectId(string objectId)
    {
        var workstationIds = await _context.DirectoryServiceWorkstation.Where(x => x.DirectoryServiceObjectId == objectId).Select(x => x.Id).ToListAsync();
        if (!workstationIds.Any())
        {
            return;
        }

        // Re-enabling clears DisabledDate back to null.
        await _context.DirectoryServiceWorkstation
            .Where(x => workstationIds.Contains(x.Id))
            .ExecuteUpdateAsync(x => x
                .SetProperty(w => w.Disabled, false)
                .SetProperty(w => w.DisabledDate, default(DateTime?)));
    }
}
