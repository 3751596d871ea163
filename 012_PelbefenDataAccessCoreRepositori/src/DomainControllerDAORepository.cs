using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Specifications.DomainControllers;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.DomainController;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository class for performing CRUD operations on Domain Controllers in the data access layer.
/// </summary>
/// <remarks>This repository class extends a generic CRUD data access object (DAO) repository, providing
/// methods to interact with Domain Controller data through the Entity Framework context and AutoMapper for DTO
/// mapping.</remarks>
/// <param name="context">The Entity Framework context used to access the underlying database.</param>
/// <param name="mapper">The AutoMapper instance used for mapping between domain entities and data transfer objects (DTOs).</param>
public class DomainControllerDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<Domain.Entities.DataSources.DomainController, DomainControllerEF>(context, mapper)
{
    protected override DbSet<DomainControllerEF> GetEntityRepository()
    {
        return _context.DomainController;
    }

    /// <summary>
    /// Asynchronously retrieves a domain controller by its unique identifier without tracking changes.
    /// </summary>
    /// <remarks>The method disables change tracking for the retrieved entity, which can improve performance
    /// when the entity is not intended to be modified and saved back to the database.</remarks>
    /// <param name="id">The unique identifier of the domain controller to retrieve.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the domain controller with the
    /// specified identifier, or <see langword="null"/> if no matching domain controller is found.</returns>
    public async Task<Domain.Entities.DataSources.DomainController> GetAsyncAsNoTracking(Guid id)
    {
        // Change tracking is off, so the returned domain controller is detached and edits to it
        // are not saved by the context.
        var q = _context.DomainController.Where(x => x.Id == id).AsNoTracking();
        // The query is already narrowed to one id, so an empty default data query adds no paging
        // or filtering, and the first row or null is returned.
        var _result = await GetAsync(q, id, new DataQuery());
        return _result.Data.FirstOrDefault();
    }

    /// <summary>
    /// Asynchronously retrieves a collection of Domain Controller entities based on the specified data query.
    /// </summary>
    /// <param name="dataQuery">The data query used to filter and retrieve the Domain Controller entities. Cannot be null.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a <see
    /// cref="DataAccessResult{DomainController}"/> with the matching Domain Controller entities.</returns>
    public Task<DataAccessResult<Domain.Entities.DataSources.DomainController>> GetAllAsync(DataQuery dataQuery, List<DomainControllerDataAccessLevel> accessLevels)
    {
        IQueryable<DomainControllerEF> q = GetEntityRepository();
        // Access-level filtering is applied before the base query runs, so paging and total counts
        // only ever see domain controllers the caller may access.
        q = q.Where(new DomainControllerAccessibleSpecification(accessLevels).ToExpression());

        return GetAllAsync(q, dataQuery);
    }

    /// <summary>
    /// Retrieves a list of domain controller summaries based on the specified query parameters.
    /// </summary>
    /// <remarks>Use this method to obtain domain controller information in a format suitable for list-based UI
    /// components. The method optimizes performance by projecting only the required fields from the database.</remarks>
    /// <param name="dataQuery">An object that encapsulates paging, sorting, and filtering options for retrieving the domain controller list.
    /// Cannot be null.</param>
    /// <param name="accessLevels">A collection of data access level filters that determine which domain controllers are included in the results.
    /// Cannot be null.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the collection of
    /// domain controller summaries matching the specified criteria, together with their total count.</returns>
    public async Task<DataAccessResult<DomainControllerListDto>> GetAllForListAsync(DataQuery dataQuery, List<DomainControllerDataAccessLevel> accessLevels)
    {
        IQueryable<DomainControllerEF> q = GetEntityRepository();
        q = q.Where(new DomainControllerAccessibleSpecification(accessLevels).ToExpression());

        // Projects only Id, Name and DisplayValue in SQL instead of loading and mapping full
        // entities, after the data query's filter, sort and page are applied.
        var data = await q.ApplyDataQuery(dataQuery).Select(x => new DomainControllerListDto
        {
            Id = x.Id,
            Name = x.Name,
            DisplayValue = x.DisplayValue
        }).ToListAsync();

        // The total count comes from a second query against the same source with the request
        // filters but no paging, so it counts every matching row, not only the returned page.
        var _result = new DataAccessResult<DomainControllerListDto>(data);
        _result.SetTotalCount(await q.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());

        return _result;
    }

    /// <summary>
    /// Retrieves the domain controller identifier associated with the specified name, if one exists.
    /// </summary>
    /// <param name="name">The name of the domain controller to search for. The comparison is case-insensitive.</param>
    /// <returns>The unique identifier of the domain controller with the specified name, or <see langword="null"/> if no
    /// matching domain is found.</returns>
    public async Task<Guid?> GetDomainControllerId(string name)
    {
        // Both sides are upper-cased so the match ignores case whatever the database collation is;
        // the cost is that an index on Name cannot be used.
        var _result = await _context.DomainController
            .Where(x => x.Name.ToUpper() == name.ToUpper())
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        // FirstOrDefaultAsync on a Guid yields Guid.Empty when no row matches, which is turned
        // into null here, so an empty Guid stored as an id also reads as not found.
        return _result == default ? null : _result;
    }

    /// <summary>
    /// Asynchronously retrieves the name of the domain associated with the specified domain controller identifier.
    /// </summary>
    /// <param name="id">The unique identifier of the domain controller for which to retrieve the domain name.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the name of the domain associated
    /// with the specified domain controller identifier. Returns null if no matching domain controller is found.</returns>
    public async Task<string?> GetDomainName(Guid id)
    {
        // Name is projected directly, so no entity is materialized and null comes back when the id
        // is unknown.
        return await _context.DomainController
            .Where(x => x.Id == id)
            .Select(x => x.Name)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Asynchronously retrieves the DralaDex identifier for a domain controller by its name.
    /// </summary>
    /// <remarks>The lookup is case-insensitive. If multiple domain controllers are found, the first matching
    /// record is returned.</remarks>
    /// <param name="name">The name of the domain controller to search for. The comparison is case-insensitive.</param>
    /// <returns>The unique identifier of the DralaDex associated with the specified domain controller, or null if no
    /// matching domain controller is found.</returns>
    public async Task<Guid?> GetDralaDexId(string name)
    {
        // With duplicate names differing only by case, the first row the database returns wins,
        // and without ordering that row is not fixed.
        var _result = await _context.DomainController
            .Where(x => x.Name.ToUpper() == name.ToUpper())
            .Select(x => x.DralaDexId)
            .FirstOrDefaultAsync();

        // A missing row and a stored empty Guid both come back as null here.
        return _result == default ? null : _result;
    }

    /// <summary>
    /// Resets the display value of all domain controllers to their default format based on the name and address.
    /// </summary>
    /// <returns>The number of domain controllers that were updated.
    /// Returns 0 if no records were updated.</returns>
    public async Task<int> ResetDisplayValueToDefault()
    {
        return await _context.DomainController
            .ExecuteUpdateAsync(x => x.SetProperty(
                p => p.DisplayValue,
                x => x.Name + " (" + (x.DomainControllerAddress ?? "-") + ")"
            ));
    }
}
