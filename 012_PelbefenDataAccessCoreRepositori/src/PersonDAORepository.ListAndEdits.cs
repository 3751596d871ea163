/*
 * Reads and edits person data through the shared `_context`. `HasAgentRole` checks a role kind
 * first on the person's user identities and then on the default roles of groups they belong to.
 * `GetAllForListAsync` builds one LinqKit predicate from the list query's options, pages the
 * result and projects it to light DTOs. The Edit methods create or update the person's
 * OrganizationPerson row. The role, attachment and flag methods write links or columns directly.
 * `EditPersonLocationStructureAsync` and `EditPersonOrganizationalStructureAsync` only stage
 * changes, which are stored when the caller saves the context.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Specifications.Persons;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Person = Pelbefen.Domain.Entities.Users.Person;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        /// <summary>
        /// Returns true when any identity of the person holds a role with the requested flag
        /// directly. Otherwise it returns true when any group the person is a member of has a
        /// default role with that flag. A role kind outside the three handled values throws
        /// `ArgumentOutOfRangeException` before any group query runs.
        /// </summary>
        private async Task<bool> HasAgentRole(Guid personId, UserRoleKind roleKind)
        {
            switch (roleKind)
            {
                case UserRoleKind.AgentServiceDesk:
                    if (await _context.UserIdentity.AnyAsync(userIdentity => userIdentity.PersonId == personId && userIdentity.UserIdentityRole.Any(userIdentityRole => userIdentityRole.Role.IsAgentServiceDesk)))
                        return true;
                    break;
                case UserRoleKind.AgentManagement:
                    if (await _context.UserIdentity.AnyAsync(userIdentity => userIdentity.PersonId == personId && userIdentity.UserIdentityRole.Any(userIdentityRole => userIdentityRole.Role.IsAgentManagement)))
                        return true;
                    break;
                case UserRoleKind.BusinessApprover:
                    if (await _context.UserIdentity.AnyAsync(userIdentity => userIdentity.PersonId == personId && userIdentity.UserIdentityRole.Any(userIdentityRole => userIdentityRole.Role.BusinessApprover)))
                        return true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(roleKind));
            }


            // This switch is reached only when the direct identity check found no match, so group
            // membership acts as the fallback source of the role.
            switch (roleKind)
            {
                case UserRoleKind.AgentServiceDesk:
                    // The `DefaultRoleId` null test drops groups that have no default role, so
                    // membership alone never grants the role.
                    return await _context.UserGroup.AnyAsync(userGroup => userGroup.UserGroupMember.Any(member => member.PersonId == personId) && userGroup.DefaultRoleId != null && userGroup.DefaultRole.IsAgentServiceDesk);
                case UserRoleKind.AgentManagement:
                    return await _context.UserGroup.AnyAsync(userGroup => userGroup.UserGroupMember.Any(member => member.PersonId == personId) && userGroup.DefaultRoleId != null && userGroup.DefaultRole.IsAgentManagement);
                case UserRoleKind.BusinessApprover:
                    return await _context.UserGroup.AnyAsync(userGroup => userGroup.UserGroupMember.Any(member => member.PersonId == personId) && userGroup.DefaultRoleId != null && userGroup.DefaultRole.BusinessApprover);
                default:
                    throw new ArgumentOutOfRangeException(nameof(roleKind));
            }
        }

        /// <summary>
        /// Matches case-insensitively by upper-casing both sides, so "Sen" matches "Senior
        /// Analyst". The `HasValue` guard means a row with no person never matches, and a null
        /// `personId` always yields false.
        /// </summary>
        public async Task<bool> HasJobTitleSearchingByPhrase(Guid? personId, string jobTitle)
        {
            return await _context.OrganizationPerson.Where(x =>
                    x.PersonId.HasValue
                    && x.PersonId == personId
                    && x.JobTitle.ToUpper().Contains(jobTitle.ToUpper()))
                .AnyAsync();
        }

        /// <summary>
        /// Limits the entity set to the given ids and reads it without change tracking, leaving
        /// includes, filters and paging to `GetAllAsync`.
        /// </summary>
        public async Task<DataAccessResult<Person>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
        {
            return await GetAllAsync(GetEntityRepository().Where(x => ids.Contains(x.Id)).AsNoTracking(), dataQuery);
        }

        public async Task<DataAccessResult<PersonListDto>> GetAllForListAsync(DataQuery dataQuery, List<PersonDataAccessLevel>? accesslevels)
        {
            var query = GetEntityRepository().AsQueryable();
            // Every list starts by excluding removed persons. The options below narrow this with
            // And, except the appended ids.
            var predicate = PredicateBuilder.New<PersonEF>(p => p.RemovedDate == null);

            if (accesslevels != null)
            {
                var personAccessibleSpecification = new PersonAccessibleSpecification(accesslevels);
                predicate = predicate.And(personAccessibleSpecification.ToExpression());
            }

            // The caller must pass a `GetPersonForListDataQuery`; any other `DataQuery` type makes
            // this cast throw `InvalidCastException`.
            var _dataQuery = (GetPersonForListDataQuery)dataQuery;
            if (_dataQuery.OrganizationId.HasValue)
            {
                predicate = predicate.And(x => x.OrganizationPerson.Any(o => o.OrganizationId == _dataQuery.OrganizationId));
            }

            // Without append mode, a non-empty `PersonIds` restricts the list to those ids. A null
            // or empty list adds no restriction.
            if (_dataQuery.AppendPersonsByIds == false)
            {
                if (_dataQuery.PersonIds?.Any() == true)
                {
                    predicate = predicate.And(x => _dataQuery.PersonIds.Contains(x.Id));
                }
            }

            if (!_dataQuery.IncludeDisabled)
            {
                predicate = predicate.And(x => !x.Disabled);
            }

            if (_dataQuery.ExcludedMembersOfUserGroupId != null)
            {
                predicate = predicate.And(x => !x.UserGroupMember.Any(m => m.UserGroupId == _dataQuery.ExcludedMembersOfUserGroupId));
            }

            if (_dataQuery.MembersOfUserGroupId != null)
            {
                predicate = predicate.And(x => x.UserGroupMember.Any(m => m.UserGroupId == _dataQuery.MembersOfUserGroupId));
            }

            // In append mode the final filter is (all conditions above) OR (id in `PersonIds` OR
            // id equals `PersonId`). Listed persons therefore appear even when removed, disabled,
            // outside the access levels or outside the group filters. For example, a disabled
            // person named in `PersonIds` is returned although `IncludeDisabled` is false.
            if (_dataQuery.AppendPersonsByIds)
            {
                var expressionWithIds = PredicateBuilder.New<PersonEF>();
                if (_dataQuery.PersonIds?.Any() == true)
                {
                    expressionWithIds = expressionWithIds.Or(x => _dataQuery.PersonIds.Contains(x.Id));
                }

                if (_dataQuery.PersonId != null)
                {
                    expressionWithIds = expressionWithIds.Or(x => x.Id == _dataQuery.PersonId);
                }

                var rc = predicate.Or(expressionWithIds);
                query = query.Where(rc);
            }
            else
            {
                query = query.Where(predicate);
            }

            // Default order is first name, then last name. This gives paging a stable base order
            // before the request's own sorts are applied.
            query = query
                .OrderBy(x => x.FirstName)
                .ThenBy(x => x.LastName);

            //Filtering and sorting
            new DataFilterBuilder<PersonEF>().AddPersonFiltersAndSorts(_context).BuildAndApply(dataQuery.DataSourceRequest);

            //Includes
            query = query.ApplyIncludes(dataQuery.With);

            //Filters
            query = query.ApplyFilter(dataQuery.DataSourceRequest?.Filters);

            //Sorts
            query = query.ApplySorts(dataQuery.DataSourceRequest?.Sorts);

            // Paging goes onto a separate query variable, so the count below still runs on the
            // unpaged query.
            var queryDataSource = query.AsQueryable();

            //Pages
            if (dataQuery.DataSourceRequest != null)
            {
                // Paging is applied only when a request is present. With no `DataSourceRequest`
                // the whole filtered list is loaded.
                queryDataSource = queryDataSource.ApplyPages(dataQuery.DataSourceRequest.Page, dataQuery.DataSourceRequest.PageSize);
            }

            // Only the id, the first and last name joined by one space, the logins and the display
            // value are read. Full person entities are not loaded.
            var list = await queryDataSource.Select(x => new PersonListDto() { Id = x.Id, FullName = x.FirstName + " " + x.LastName, Login = x.UserLogins, DisplayValue = x.DisplayValue }).ToListAsync();
            var _result = new DataAccessResult<PersonListDto>(list);
            // The total is counted in a second query over all matching rows. With page size 20 and
            // 45 matches, the list holds 20 items and the total is 45.
            _result.SetTotalCount(await query.CountAsync());

            return _result;
        }

        /// <summary>
        /// Finds the person whose identity owns the login with this id, following person to
        /// identity to login. The read runs untracked under a new default `DataQuery`.
        /// </summary>
        public async Task<DataAccessResult<Person>> GetForLoginIdAsync(Guid id)
        {
            var query = GetEntityRepository().AsQueryable();

            query = query
                .Where(x => x.UserIdentity.Any(y => y.UserLogin.Any(l => l.Id == id)));

            return await GetAllAsync(query.AsNoTracking(), new DataQuery());
        }

        public async Task EditPersonLocationStructureAsync(Guid id, Guid locationStructureId)
        {
            // The first OrganizationPerson row for the person is taken with no ordering. If
            // several exist, which one is updated is not fixed.
            var organizationPerson = await _context.OrganizationPerson.Where(x => x.PersonId == id).FirstOrDefaultAsync();
            if (organizationPerson != null)
            {
                organizationPerson.LocationStructureId = locationStructureId;
            }
            else
            {
                // A missing row is created holding only this structure, with the context's
                // `DralaDexId`. No save happens here; the insert and the update persist only when
                // the caller saves the context.
                organizationPerson = new OrganizationPersonEF()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    PersonId = id,
                    LocationStructureId = locationStructureId
                };
                await _context.OrganizationPerson.AddAsync(organizationPerson);
            }
        }

        public async Task EditPersonOrganizationalStructureAsync(Guid id, Guid organizationalStructureId)
        {
            // Same lookup-or-create as the location edit, but it sets the organizational
            // structure. Saving is again left to the caller.
            var organizationPerson = await _context.OrganizationPerson.Where(x => x.PersonId == id).FirstOrDefaultAsync();
            if (organizationPerson != null)
            {
                organizationPerson.OrganizationalStructureId = organizationalStructureId;
            }
            else
            {
                organizationPerson = new OrganizationPersonEF()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    PersonId = id,
                    OrganizationalStructureId = organizationalStructureId
                };
                await _context.OrganizationPerson.AddAsync(organizationPerson);
            }
        }

        /// <summary>
        /// Same lookup-or-create pattern, but this method saves the context itself. Any other
        /// changes pending on the context are stored with it.
        /// </summary>
        public async Task EditPersonManager(Guid id, Guid managerId)
        {
            var organizationPerson = await _context.OrganizationPerson.Where(x => x.PersonId == id).FirstOrDefaultAsync();
            if (organizationPerson != null)
            {
                organizationPerson.ManagerId = managerId;
            }
            else
            {
                organizationPerson = new OrganizationPersonEF()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    PersonId = id,
                    ManagerId = managerId
                };
                await _context.OrganizationPerson.AddAsync(organizationPerson);
            }

            await _context.SaveChangesAsync();
        }

        public async Task AssignRole(Guid personId, Guid roleId)
        {
            var userIdentityId = await _context.UserIdentity
                .Where(x => x.PersonId == personId)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // A person with no user identity yields the empty Guid here. The method then returns
            // without assigning anything or reporting it.
            if (userIdentityId == default)
                return;

            // Checks for an existing link first, so repeated calls with the same role add no
            // duplicate row and skip the save.
            if (!await _context.UserIdentityRole.AnyAsync(x => x.UserIdentityId == userIdentityId && x.RoleId == roleId))
            {
                await _context.UserIdentityRole.AddAsync(new UserIdentityRoleEF
                {
                    DralaDexId = _context.DralaDexId,
                    UserIdentityId = userIdentityId,
                    RoleId = roleId
                });
                await _context.SaveChangesAsync();
            }
        }

        public async Task<Guid> AssignAttachment(Guid personId, Guid attachmentId)
        {
            // Each call adds a new relation with a fresh id, with no check for an existing link to
            // the same attachment. The id is generated here, so it is known before the save and
            // returned after it.
            var relation = new PersonRelationEF
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                PersonId = personId,
                FileAttachmentId = attachmentId,
                CreatedDate = DateTime.UtcNow
            };
            await _context.PersonRelation.AddAsync(relation);
            await _context.SaveChangesAsync();

            return relation.Id;
        }

        public async Task SetAbsent(Guid personId, bool value)
        {
            // `ExecuteUpdateAsync` runs one UPDATE in the database at once, bypassing tracked
            // entities and `SaveChangesAsync`. An unknown id updates zero rows without error.
            await _context.Person.Where(x => x.Id == personId).ExecuteUpdateAsync(x => x.SetProperty(p => p.Absent, value));
        }

        public async Task SetIsAgent(Guid personId, bool isAgentServiceDesk, bool isAgentManagement)
        {
            // Both agent flags are written in the same single UPDATE statement, so they change
            // together.
            await _context.Person.Where(x => x.Id == personId).ExecuteUpdateAsync(x => x.SetProperty(p => p.IsAgentServiceDesk, isAgentServiceDesk).SetProperty(p => p.IsAgentManagement, isAgentManagement));
        }
    }
}
