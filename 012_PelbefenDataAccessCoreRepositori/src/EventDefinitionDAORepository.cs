using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository class for performing CRUD operations on Event Definition entities in the data source.
/// </summary>
/// <param name="context">The Entity Framework context used to access the underlying database.</param>
/// <param name="mapper">The AutoMapper instance used for mapping between domain entities and Event Entities.</param>
public class EventDefinitionDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<EventDefinition, EventDefinitionEF>(context, mapper)
{
    protected override DbSet<EventDefinitionEF> GetEntityRepository()
    {
        return _context.EventDefinition;
    }

    /// <summary>
    /// Asynchronously retrieves a collection of event definitions, optionally filtered by module and business object.
    /// </summary>
    /// <remarks>The returned event definitions can be further filtered by providing values for <paramref
    /// name="module"/> and <paramref name="businessObject"/>. If both parameters are null, all event definitions are
    /// returned.</remarks>
    /// <param name="module">The identifier of the module to filter event definitions by. If null, events from all modules are included.</param>
    /// <param name="businessObject">The identifier of the business object to filter event definitions by. If null, events for all business
    /// objects are included.</param>
    /// <returns>A task representing the asynchronous operation, containing a data access result with the matching event
    /// definitions.</returns>
    public Task<DataAccessResult<EventDefinition>> GetAll(int? module, int? businessObject)
    {
        // Starts from the full set and adds each filter only when its parameter has a value, so
        // passing two nulls returns every event definition.
        IQueryable<EventDefinitionEF> q = _context.EventDefinition;

        if (module.HasValue)
            q = q.Where(x => x.Module == (int)module);

        if (businessObject.HasValue)
            q = q.Where(x => x.BusinessObject == (int)businessObject);

        // An empty data query applies no extra paging or sorting to the filtered set.
        return GetAllAsync(q, new DataQuery());
    }

    /// <summary>
    /// Asynchronously retrieves all event definitions that match the specified code.
    /// </summary>
    /// <param name="code">The code used to filter event definitions. Only event definitions with a matching code are returned.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a data access result with the
    /// matching event definitions.</returns>
    public Task<DataAccessResult<EventDefinition>> GetByCode(int code)
    {
        // Code is not treated as unique here, so every definition sharing the code is returned.
        return GetAllAsync(_context.EventDefinition.Where(x => x.Code == code), new DataQuery());
    }

    /// <summary>
    /// Asynchronously retrieves the unique identifier of the event associated with the specified event code.
    /// </summary>
    /// <param name="v">The event code used to locate the corresponding event identifier.</param>
    /// <returns>A GUID representing the unique identifier of the event if found; otherwise, null.</returns>
    public async Task<Guid?> GetEventIdByCode(int v)
    {
        // If several definitions share the code, the one picked is whichever the database returns
        // first.
        var _result = await _context.EventDefinition
            .Where(x => x.Code == v)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        // Guid.Empty from a missing row is reported as null.
        return _result == default ? null : _result;
    }

    /// <summary>
    /// Asynchronously determines whether an event definition with the specified code exists in the repository.
    /// </summary>
    /// <param name="code">The unique integer code that identifies the event definition to search for.</param>
    /// <returns>A task that resolves to <see langword="true"/> if an event definition with the specified code exists; otherwise, <see langword="false"/>.</returns>
    public async Task<bool> ExistsByCode(int code)
    {
        // AnyAsync becomes an EXISTS query, so no rows are loaded to answer the check.
        var _query = GetEntityRepository().Where(x => x.Code == code);
        var _result = await _query.AnyAsync();
        return _result;
    }
}
