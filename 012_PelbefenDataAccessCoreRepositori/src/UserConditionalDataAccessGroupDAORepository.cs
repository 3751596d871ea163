/*
 * Repository for conditional data access groups that builds on the generic CRUD base and maps EF
 * rows to the UserConditionalDataAccessGroup domain model. Listing methods narrow the DbSet query
 * (by user, group, name or system type code) and pass it to the base GetAllAsync overload with the
 * caller's DataQuery. Before some listings, ApplyDataSourceRequestFilter registers how the nested
 * "UserConditionalGroup.Name" member is filtered and sorted. CloneAsync reads a group with its
 * DataAccessLevels, gives the group and each child fresh ids, and inserts the result as a new
 * group.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class UserConditionalDataAccessGroupDAORepository : CRUDDAORepository<UserConditionalDataAccessGroup, UserConditionalDataAccessGroupEF>
    {
        public UserConditionalDataAccessGroupDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper) { }

        /// <summary>
        /// The base repository queries this DbSet, so every inherited operation works on the
        /// UserConditionalDataAccessGroup table.
        /// </summary>
        protected override DbSet<UserConditionalDataAccessGroupEF> GetEntityRepository()
        {
            return _context.UserConditionalDataAccessGroup;
        }
        public override Task<DataAccessResult<UserConditionalDataAccessGroup>> GetAllAsync(DataQuery dataQuery)
        {
            // This must run before the base call because it changes dataQuery.DataSourceRequest,
            // which the base query then applies.
            ApplyDataSourceRequestFilter(dataQuery);
            return base.GetAllAsync(dataQuery);
        }
        public virtual Task<DataAccessResult<UserConditionalDataAccessGroup>> GetAllForUserIdentityAsync(DataQuery dataQuery, Guid userIdentityId)
        {
            // Keeps a group only when some UserConcreteDataAccessLevel row links this user to it;
            // a user with no such rows gets an empty result.
            Expression<Func<UserConditionalDataAccessGroupEF, bool>> filter = group => _context.UserConcreteDataAccessLevel.Any(level => level.UserIdentityId == userIdentityId && level.UserConditionalDataAccessGroupId == group.Id);

            IQueryable<UserConditionalDataAccessGroupEF> query = GetEntityRepository().Where(filter);
            ApplyDataSourceRequestFilter(dataQuery);
            // Calls the query-taking overload, not the overridden GetAllAsync above, so the name
            // filter is applied once.
            return GetAllAsync(query, dataQuery);
        }
        /// <summary>
        /// A provider returning null means it does not handle that member, so only
        /// "UserConditionalGroup.Name" gets a filter or sort expression here.
        /// </summary>
        private static void ApplyDataSourceRequestFilter(DataQuery dataQuery)
        {
            new DataFilterBuilder<UserConditionalDataAccessGroupEF>()
                .AddFilterProvider(
                    descriptor =>
                    {
                        // A null filter value becomes an empty string, and Contains("") is true
                        // for any name.
                        var filterValue = descriptor.Value?.ToString() ?? "";
                        if (descriptor.Member == "UserConditionalGroup.Name")
                            return group => group.UserConditionalGroup.Name.Contains(filterValue);
                        return null;
                    })
                .AddSortProvider(
                    sort =>
                    {
                        if (sort.Member == "UserConditionalGroup.Name")
                            return group => group.UserConditionalGroup.Name;
                        return null;
                    })
                .BuildAndApply(dataQuery.DataSourceRequest);
        }


        public virtual Task<DataAccessResult<UserConditionalDataAccessGroup>> GetAllWithDataAccessGroup(DataQuery dataQuery, Guid userConditionalGroupId)
        {
            return GetAllAsync(GetEntityRepository()
                                .Where(x => x.UserConditionalGroupId == userConditionalGroupId),
                               dataQuery);
        }

        public virtual Task<DataAccessResult<UserConditionalDataAccessGroup>> GetAllWithName(DataQuery dataQuery, string name)
        {
            // Lower-casing both sides makes the match case-insensitive, so "Admins" finds
            // "admins".
            return GetAllAsync(GetEntityRepository()
                                .Where(x => x.Name.ToLower() == name.ToLower()),
                               dataQuery);
        }
        public virtual Task<DataAccessResult<UserConditionalDataAccessGroup>> GetBySystemCode(DataQuery dataQuery, Guid systemCode)
        {
            return GetAllAsync(GetEntityRepository().Where(x => x.SystemTypeCode == systemCode), dataQuery);
        }
        public virtual Task<DataAccessResult<UserConditionalDataAccessGroup>> GetAllBySystemTypeCodeAsNoTracking(DataQuery dataQuery, Guid systemTypeCode)
        {
            return GetAllAsync(GetEntityRepository()
                                .AsNoTracking()
                                .Where(x => x.SystemTypeCode == systemTypeCode),
                               dataQuery);
        }

        public override async Task<Guid> CloneAsync(Guid id, string? cloneName)
        {
            // Get the original with navigation properties loaded
            var originalResult = await GetAsync([id], new DataQuery().AddWith(nameof(UserConditionalDataAccessGroup.DataAccessLevels)));
            // Data[0] expects the lookup to return the group for this id.
            var copy = originalResult.Data[0];

            copy.Id = Guid.NewGuid();
            copy.SystemTypeCode = null; // Clear system type code on clone - user-created groups should not be system-protected

            if (!string.IsNullOrEmpty(cloneName))
            {
                copy.Name = cloneName;
            }
            else
            {
                // With no clone name, "Sales" becomes "Sales (Copy)".
                copy.Name = copy.Name + " (Copy)";
            }

            // For navigation properties (collections), we need to ensure new entities
            foreach (var dataAccessLevel in copy.DataAccessLevels)
            {
                // Each child must point at the new group id and get its own new id, so AddAsync
                // inserts new level rows instead of reusing the original keys.
                dataAccessLevel.UserConditionalDataAccessGroupId = copy.Id;
                dataAccessLevel.Id = Guid.NewGuid();
            }

            await AddAsync(copy);

            return copy.Id;
        }
    }


}
