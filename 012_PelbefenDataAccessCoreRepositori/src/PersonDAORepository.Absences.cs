/*
 * Two repository queries return active people, meaning not removed and not disabled, together with
 * their absence status for a requested time window. They share the same steps. First they read the
 * optional filters from a specific query type. Then they narrow the person set by excluded id,
 * permission code, user group and issue assignment, page the result through the data query, and
 * run a separate unpaged count for the total. One query projects full Person objects with
 * substitute details, and the other projects a flat inline DTO. A third method lists ids by a
 * stored absence flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Specifications.Persons;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{

    public partial class PersonDAORepository :
        CRUDDAORepository<Person, PersonEF>
    {
        public async Task<DataAccessResult<AssignablePerson>> GetAllWithAbsencesAsync(DataQuery dataQuery)
        {
            // Each optional filter is read only when the query is of the absences-list type; for
            // any other query type these values stay null or default, so the matching filter steps
            // below are skipped.
            var excludePersonId = (dataQuery is GetPersonsWithAbsencesListQuery gq) ? gq.ExcludePersonId : null;
            var withPermissionCode = (dataQuery is GetPersonsWithAbsencesListQuery g) ? g.WithPermissionCode : null;
            var userGroupId = (dataQuery is GetPersonsWithAbsencesListQuery h) ? h.UserGroupId : null;
            var absenceStart = (dataQuery is GetPersonsWithAbsencesListQuery i) ? i.AbsenceStart : default;
            var absenceEnd = (dataQuery is GetPersonsWithAbsencesListQuery j) ? j.AbsenceEnd : default;
            var assignedToIssueId = (dataQuery is GetPersonsWithAbsencesListQuery k) ? k.AssignedToIssueId : default;
            var assignedToIssueContextId = (dataQuery is GetPersonsWithAbsencesListQuery l) ? l.AssignedToIssueContextId : default;

            // A list is used even for a single id, so the exclusion is a Contains test that
            // matches nothing when the list is empty.
            var excludedPersons = new List<Guid>();
            if (excludePersonId != null)
            {
                excludedPersons.Add(excludePersonId.Value);
            }

            var q = _context.Person.Where(x => x.RemovedDate == null && x.Disabled == false && !excludedPersons.Contains(x.Id));

            q.Include(x => x.UserIdentity)
               .ThenInclude(y => y.UserIdentityLogin)
               .ThenInclude(z => z.UserLogin);

            // special case: only shows persons with a certain permission code
            if (withPermissionCode != null)
            {
                var _permissionCode = (int)withPermissionCode;
                // Matching role ids are loaded in their own database query first, so the person
                // filter below can test membership against this in-memory list.
                var rolesWithPermission = await _context.Role
                    .Where(r => r.RolePermissions.Any(rp => rp.Permission.Code == _permissionCode))
                    .Select(r => r.Id)
                    .ToListAsync();

                // A person passes if any of their identities holds one of those roles directly, or
                // if any group they belong to has one of them as its default role.
                q = q.Where(p =>
                    p.UserIdentity.Any(identity =>
                        identity.UserIdentityRole.Any(role =>
                            rolesWithPermission.Contains(role.RoleId))) // Check identity roles
                    || p.UserGroupMember.Any(group =>
                        rolesWithPermission.Contains((Guid)group.UserGroup.DefaultRoleId)));
            }

            if (userGroupId != null)
            {
                // filters by usergroup
                q = q.Where(x => x.UserGroupMember.Any(m => m.UserGroupId == userGroupId.Value));
            }

            if (assignedToIssueId != null)
            {
                // Both the issue id and the relation context must match on the same relation row,
                // so a person linked to the issue under another context is excluded.
                q = q.Where(x => x.IssueRelation.Any(y => y.IssueId == assignedToIssueId && y.IssueRelationContextId == assignedToIssueContextId));
            }

            var filterBuilder = new DataFilterBuilder<PersonEF>().AddPersonFiltersAndSorts(_context);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // The count query keeps the filters applied so far but not the paging from
            // ApplyDataQuery, so the total reflects every matching person rather than one page.
            var countQuery = q;
            q = q.ApplyDataQuery(dataQuery);

            var entities = await q.Select(x => new AssignablePerson()
            {
                Person = new Person()
                {
                    Id = x.Id,
                    FirstName = x.FirstName,
                    LastName = x.LastName,
                    DisplayValue = x.DisplayValue,
                    UserLogins = x.UserLogins,
                    PhotoFileResourceId = x.PhotoFileResourceId
                },
                IsAbsent = x.PersonAbsences.Any(ab => absenceStart < ab.AbsenceEnd && absenceEnd > ab.AbsenceStart),
                Substitute = x.PersonAbsences
                    .Where(ab => absenceStart < ab.AbsenceEnd && absenceEnd > ab.AbsenceStart)
                    .Select(ab => ab.Substitute != null ? new Person()
                    {
                        Id = ab.Substitute.Id,
                        FirstName = ab.Substitute.FirstName,
                        LastName = ab.Substitute.LastName,
                        DisplayValue = ab.Substitute.DisplayValue,
                        UserLogins = ab.Substitute.UserLogins,
                        PhotoFileResourceId = ab.Substitute.PhotoFileResourceId
                    } : null)
                    .FirstOrDefault(),
                Substitutes = x.PersonSubstitutes
                    .Where(ab => absenceStart < ab.AbsenceEnd && absenceEnd > ab.AbsenceStart)
                    .Select(ab => new Person()
                    {
                        Id = ab.Person.Id,
                        FirstName = ab.Person.FirstName,
                        LastName = ab.Person.LastName,
                        DisplayValue = ab.Person.DisplayValue,
                        UserLogins = ab.Person.UserLogins,
                        PhotoFileResourceId = ab.Person.PhotoFileResourceId
                    })
                    .ToList()
            })
            .ToListAsync();

            // Sorts, filters and includes from the request are re-applied here, so the count
            // matches the filtered set that was paged.
            var total = await countQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplyIncludes(dataQuery.With)
                .CountAsync();

            var result = new DataAccessResult<AssignablePerson>(entities);
            // Without a request the page defaults to 1, and without a page size the total is used,
            // so the result reads as one page holding every match.
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? total);
            result.SetTotalCount(total);

            return result;
        }


        /// <summary>
        /// Works like GetAllWithAbsencesAsync but additionally restricts people by access levels
        /// and returns a flat DTO with substitute id and display value instead of nested Person
        /// objects.
        /// </summary>
        public async Task<DataAccessResult<PersonWithAbsenceInlineDto>> GetAllWithAbsencesForListAsync(DataQuery dataQuery, List<PersonDataAccessLevel> accessLevels)
        {
            var excludePersonId = (dataQuery is GetPersonsWithAbsencesListInlineListQuery gq) ? gq.ExcludePersonId : null;
            var withPermissionCode = (dataQuery is GetPersonsWithAbsencesListInlineListQuery g) ? g.WithPermissionCode : null;
            var userGroupId = (dataQuery is GetPersonsWithAbsencesListInlineListQuery h) ? h.UserGroupId : null;
            var absenceStart = (dataQuery is GetPersonsWithAbsencesListInlineListQuery i) ? i.AbsenceStart : default;
            var absenceEnd = (dataQuery is GetPersonsWithAbsencesListInlineListQuery j) ? j.AbsenceEnd : default;
            var assignedToIssueId = (dataQuery is GetPersonsWithAbsencesListInlineListQuery k) ? k.AssignedToIssueId : default;
            var assignedToIssueContextId = (dataQuery is GetPersonsWithAbsencesListInlineListQuery l) ? l.AssignedToIssueContextId : default;

            var excludedPersons = new List<Guid>();
            if (excludePersonId != null)
            {
                excludedPersons.Add(excludePersonId.Value);
            }

            var q = _context.Person.Where(x => x.RemovedDate == null && x.Disabled == false && !excludedPersons.Contains(x.Id));

            q.Include(x => x.UserIdentity)
               .ThenInclude(y => y.UserIdentityLogin)
               .ThenInclude(z => z.UserLogin);

            // Person Access Taxonomy
            if (accessLevels != null)
            {
                // When access levels are given, only persons accepted by the accessibility
                // specification remain; a null list skips this restriction entirely.
                var accessibleSpec = new PersonAccessibleSpecification(accessLevels);
                q = q.Where(accessibleSpec.ToExpression());
            }

            // special case: only shows persons with a certain permission code
            if (withPermissionCode != null)
            {
                var _permissionCode = (int)withPermissionCode;
                var rolesWithPermission = await _context.Role
                    .Where(r => r.RolePermissions.Any(rp => rp.Permission.Code == _permissionCode))
                    .Select(r => r.Id)
                    .ToListAsync();

                q = q.Where(p =>
                    p.UserIdentity.Any(identity =>
                        identity.UserIdentityRole.Any(role =>
                            rolesWithPermission.Contains(role.RoleId))) // Check identity roles
                    || p.UserGroupMember.Any(group =>
                        rolesWithPermission.Contains((Guid)group.UserGroup.DefaultRoleId)));
            }

            if (userGroupId != null)
            {
                // filters by usergroup
                q = q.Where(x => x.UserGroupMember.Any(m => m.UserGroupId == userGroupId.Value));
            }

            if (assignedToIssueId != null)
            {
                q = q.Where(x => x.IssueRelation.Any(y => y.IssueId == assignedToIssueId && y.IssueRelationContextId == assignedToIssueContextId));
            }

            // Ordering by display value happens before paging and before the count query is
            // captured, giving the list a base order.
            q = q.OrderBy(x => x.DisplayValue);

            var filterBuilder = new DataFilterBuilder<PersonEF>().AddPersonFiltersAndSorts(_context);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            var countQuery = q;
            q = q.ApplyDataQuery(dataQuery);

            var entities = await q.Select(x => new PersonWithAbsenceInlineDto()
            {
                Id = x.Id,
                DisplayValue = x.DisplayValue,
                FullName = x.FirstName + " " + x.LastName,
                IsAbsent = x.PersonAbsences.Any(ab => absenceStart < ab.AbsenceEnd && absenceEnd > ab.AbsenceStart),
                SubstituteId = x.PersonAbsences
                    .Where(ab => absenceStart < ab.AbsenceEnd && absenceEnd > ab.AbsenceStart)
                    .Select(ab => ab.Substitute != null ? (Guid?)ab.Substitute.Id : null)
                .FirstOrDefault(),
                SubstituteDisplayValue = x.PersonAbsences
                    .Where(ab => absenceStart < ab.AbsenceEnd && absenceEnd > ab.AbsenceStart)
                    .Select(ab => ab.Substitute != null ? ab.Substitute.DisplayValue : null)
                .FirstOrDefault(),
            })
            .ToListAsync();

            var total = await countQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplyIncludes(dataQuery.With)
                .CountAsync();

            var result = new DataAccessResult<PersonWithAbsenceInlineDto>(entities);
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? total);
            result.SetTotalCount(total);

            return result;
        }

        public async Task<List<Guid>> GetAllAbsentPersonIds()
        {
            // Reads the stored Absent flag on each person rather than comparing absence dates, and
            // does not filter out removed or disabled persons.
            return await _context.Person.Where(x => x.Absent == true).Select(x => x.Id).ToListAsync();
        }
    }
}
