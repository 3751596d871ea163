/*
 * Repository for the concrete data access groups linked to user identities, stored in the
 * UserConcreteDataAccessGroup DbSet. Each lookup builds a filtered query and hands it, with a
 * DataQuery, to the base GetAllAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UserConcreteDataAccessGroupDAORepository : CRUDDAORepository<UserConcreteDataAccessGroup, UserConcreteDataAccessGroupEF>
{
    public UserConcreteDataAccessGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<UserConcreteDataAccessGroupEF> GetEntityRepository()
    {
        return _context.UserConcreteDataAccessGroup;
    }
    
    /// <summary>
    /// A null dataQuery is replaced by a new default DataQuery, so callers may leave out paging and
    /// sorting.
    /// </summary>
    public virtual Task<DataAccessResult<UserConcreteDataAccessGroup>> GetAllByUserIdentityAsync(Guid userIdentityId, DataQuery dataQuery = null)
    {
        return GetAllAsync(
           _context.UserConcreteDataAccessGroup.Where(x => x.UserIdentityId == userIdentityId),
           dataQuery ?? new DataQuery());
    }

    /// <summary>
    /// This lookup always passes a fresh default DataQuery, so callers cannot page or sort its
    /// result.
    /// </summary>
    public Task<DataAccessResult<UserConcreteDataAccessGroup>> GetAllByUserConditionalDataAccessGroupAsync(Guid userConditionalDataAccessGroupId)
    {
        return GetAllAsync(
           _context.UserConcreteDataAccessGroup.Where(x => x.UserConditionalDataAccessGroupId == userConditionalDataAccessGroupId),
           new DataQuery());
    }
}
