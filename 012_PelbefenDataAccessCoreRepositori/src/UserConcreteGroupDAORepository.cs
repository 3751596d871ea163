/*
 * Repository for user concrete groups that link user identities to conditional groups. The paged
 * lookups pass filtered queries to the base GetAllAsync, while the id lookup and the membership
 * check query the DbSet directly.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UserConcreteGroupDAORepository : CRUDDAORepository<UserConcreteGroup, UserConcreteGroupEF>
{
    public UserConcreteGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }
 
    protected override DbSet<UserConcreteGroupEF> GetEntityRepository()
    {
        return _context.UserConcreteGroup;
    }

    /// <summary>
    /// Exposes the DbSet itself, so callers can compose EF queries outside these methods.
    /// </summary>
    public DbSet<UserConcreteGroupEF> EFContext => _context.UserConcreteGroup;

    public virtual Task<DataAccessResult<UserConcreteGroup>> GetAllByUserIdentityAsync(Guid userIdentityId, DataQuery dataQuery = null)
    {
        return GetAllAsync(
           _context.UserConcreteGroup.Where(x => x.UserIdentityId == userIdentityId),
           dataQuery ?? new DataQuery());
    }

    /// <summary>
    /// Returns only the conditional group ids of the identity's rows, with no mapping or paging.
    /// </summary>
    public Task<List<Guid>> GetAllIdsByUserIdentityAsync(Guid userIdentityId, DataQuery dataQuery = null)
    {
        return _context.UserConcreteGroup.Where(x => x.UserIdentityId == userIdentityId).Select(x => x.UserConditionalGroupId.Value).ToListAsync();
    }

    /// <summary>
    /// EF turns Contains into an IN condition, so an empty list returns no rows.
    /// </summary>
    public Task<DataAccessResult<UserConcreteGroup>> GetAllByUserConditionalGroupsAsync(List<Guid> userConditionalGroupIds, DataQuery dataQuery = null)
    {
        return GetAllAsync(
           _context.UserConcreteGroup.Where(x => userConditionalGroupIds.Contains(x.UserConditionalGroupId.Value)),
           dataQuery ?? new DataQuery());
    }

    /// <summary>
    /// Runs synchronously. The person is matched through the UserIdentity navigation, which EF
    /// turns into a join.
    /// </summary>
    public bool ExistsMember(Guid userConditionalGroupId, Guid personId)
    {
        return _context.UserConcreteGroup.Any(x => x.UserConditionalGroupId == userConditionalGroupId && x.UserIdentity.PersonId == personId);
    }
}
