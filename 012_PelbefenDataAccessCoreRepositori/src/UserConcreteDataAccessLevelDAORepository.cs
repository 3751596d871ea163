using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UserConcreteDataAccessLevelDAORepository : CRUDDAORepository<UserConcreteDataAccessLevel, UserConcreteDataAccessLevelEF>
{
    public UserConcreteDataAccessLevelDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<UserConcreteDataAccessLevelEF> GetEntityRepository()
    {
        return _context.UserConcreteDataAccessLevel;
    }

    /// <summary>
    /// A null filter means all access level types; an empty list matches nothing.
    /// </summary>
    public virtual Task<DataAccessResult<UserConcreteDataAccessLevel>> GetAllByUserIdentityAsync(Guid userIdentityId, List<DataAccessLevelType> accessLevelTypeFilter = null, DataQuery dataQuery = null)
    {
        return GetAllAsync(
           _context.UserConcreteDataAccessLevel.Where(x => x.UserIdentityId == userIdentityId && ( accessLevelTypeFilter == null || accessLevelTypeFilter.Contains(x.AccessLevelType))),
           dataQuery ?? new DataQuery());
    }

    /// <summary>
    /// Filters on the identity's person, so levels from every identity of that person are returned.
    /// </summary>
    public virtual Task<DataAccessResult<UserConcreteDataAccessLevel>> GetAllByUserAsync(Guid personId, DataQuery dataQuery = null)
    {
        return GetAllAsync(
           _context.UserConcreteDataAccessLevel.Where(x => x.UserIdentity.PersonId == personId),
           dataQuery ?? new DataQuery());
    }

    /// <summary>
    /// Asynchronously retrieves a dictionary of user concrete data access levels for the specified person IDs.
    /// The results are not tracked by the context (AsNoTracking).
    /// </summary>
    /// <param name="personIds">The list of person IDs to retrieve data access levels for.</param>
    /// <param name="accessLevelTypeFilter">Filter for access level types.</param>
    /// <param name="dataQuery">Optional data query for paging and sorting.</param>
    /// <returns>A dictionary where keys are person IDs and values are lists of user concrete data access levels.</returns>
    public async Task<Dictionary<Guid, List<UserConcreteDataAccessLevel>>> GetAllByUsersAsNoTrackingAsync(List<Guid> personIds, List<DataAccessLevelType> accessLevelTypeFilter, DataQuery dataQuery = null)
    {
        // The query already filters on person and type. Unlike the other methods, a null filter
        // makes this method throw instead of matching all types. Results come back untracked, and
        // paging through dataQuery happens before grouping, so a page can cut one person's list
        // short.
        return (await GetAllAsync(
            _context.UserConcreteDataAccessLevel.AsNoTracking().Where(x => personIds.Contains(x.UserIdentity.PersonId)  && accessLevelTypeFilter.Contains(x.AccessLevelType)),
           dataQuery ?? new DataQuery()))
            .Data
           .Where(x => personIds.Contains(x.UserIdentity.PersonId))
           .GroupBy(x => x.UserIdentity.PersonId)
           .ToList()
           .ToDictionary(x => x.Key, v => v.ToList());
    }

    /// <summary>
    /// No caller query is taken, so the base default DataQuery applies.
    /// </summary>
    public Task<DataAccessResult<UserConcreteDataAccessLevel>> GetAllByUserConditionalGroupAsync(Guid userConditionalGroupId)
    {
        return GetAllAsync(
           _context.UserConcreteDataAccessLevel.Where(x => x.UserConditionalGroupId == userConditionalGroupId),
           new DataQuery());
    }

    public Task<DataAccessResult<UserConcreteDataAccessLevel>> GetAllByUserConditionalDataAccessGroupAsync(Guid userConditionalDataAccessGroupId)
    {
        return GetAllAsync(
           _context.UserConcreteDataAccessLevel.Where(x => x.UserConditionalDataAccessGroupId == userConditionalDataAccessGroupId),
           new DataQuery());
    }

}
