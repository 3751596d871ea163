/*
 * Reads and updates person records through EF Core for the base CRUD repository. Most read methods
 * build an IQueryable of PersonEF, often starting from CreateBaseQueryForGetAll and optionally
 * narrowed by PersonAccessibleSpecification, then pass it to the base GetAllAsync or GetAsync
 * overloads, which apply the DataQuery and return a DataAccessResult. The grid method filters and
 * sorts entities first, projects them to PersonGridInlineDto, and only pages that projection. The
 * other methods select people through Jira user ids, role permissions, manager links, or document
 * and issue relation tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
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
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        public PersonDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Supplies the Person set as the root query for the base class; the GetAsync overloads and
        /// GetAllAsNoTracking below also start from it.
        /// </summary>
        protected override DbSet<PersonEF> GetEntityRepository()
        {
            return _context.Person;
        }

        public async Task<Guid?> GetFirstId()
        {
            // The query has no OrderBy, so the database decides which row's id comes back.
            var result = await _context.Person
            .Select(x => x.Id)
            .FirstOrDefaultAsync();
            // Guid is a value type, so an empty table gives Guid.Empty rather than null; comparing
            // against default turns that case into null for the caller.
            return result != default ? result : null;
        }

        #region GenericOverride
 
        /// <summary>
        /// Passes null access levels, so the base query for this overload applies no per-caller
        /// restriction from them.
        /// </summary>
        public override async Task<DataAccessResult<Person>> GetAllAsync(DataQuery dataQuery)
        {
            var query = await CreateBaseQueryForGetAll(dataQuery, null);
            return await base.GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<Person>> GetAllAsync(DataQuery dataQuery, List<PersonDataAccessLevel> accessLevels)
        {
            var query = await CreateBaseQueryForGetAll(dataQuery, accessLevels);
            return await base.GetAllAsync(query, dataQuery);
        }


        /// <summary>
        /// Builds the person grid. It starts from the base query for the caller's access levels,
        /// narrows by organization, applies grid filters and sorts to entities, projects to the
        /// inline DTO, and pages the result.
        /// </summary>
        public async Task<DataAccessResult<PersonGridInlineDto>> GetAllForGrid(GetPersonGridInlineListQuery dataQuery, List<PersonDataAccessLevel> accessLevels)
        {
            
            var query = await CreateBaseQueryForGetAll(dataQuery, accessLevels);
            // ReporterOrganizationId and OrganizationId each add their own Any, so when both are
            // set a person must have one OrganizationPerson row for each. For example, rows for
            // organizations A and B match ReporterOrganizationId = A with OrganizationId = B.
            if (dataQuery.ReporterOrganizationId != null)
            {
                query = query.Where(x => x.OrganizationPerson.Any(op => op.OrganizationId == dataQuery.ReporterOrganizationId.Value));
            }

            if (dataQuery.OrganizationId != null)
            {
                query = query.Where(x => x.OrganizationPerson.Any(op => op.OrganizationId == dataQuery.OrganizationId.Value));
            }
            // Grid filters and sorts apply to entities before projecting to the inline DTO (the
            // columns the person holds in another shape through the providers below); paging
            // applies to the projected DTO query. Related columns are filled when the grid asks for
            // them (With).
            var request = dataQuery.DataSourceRequest;
            // Providers return null for members they don't handle, and unknown members fall
            // through to GridColumn. "IsAgent" filters and sorts on either agent flag being set,
            // and IsJiraUser on a non-null JiraUserId. For joined columns, sorting uses
            // FirstString of the column's values and filtering uses BuildStringsFilter.
            new DataFilterBuilder<PersonEF>()
                .AddFilterProvider(x => x.Member switch
                {
                    nameof(PersonGridInlineDto.DomainControllerName) => BuildStringFilter(x, y => y.DomainController.Name),
                    "IsAgent" => BuildBoolFilter(x, y => y.IsAgentServiceDesk || y.IsAgentManagement),
                    nameof(PersonGridInlineDto.IsJiraUser) => BuildBoolFilter(x, y => y.JiraUserId != null),
                    _ => GridColumn(x.Member) is { } values ? BuildStringsFilter(x, values) : null
                })
                .AddSortProvider(x => x.Member switch
                {
                    nameof(PersonGridInlineDto.DomainControllerName) => y => y.DomainController.Name,
                    "IsAgent" => y => y.IsAgentServiceDesk || y.IsAgentManagement,
                    nameof(PersonGridInlineDto.IsJiraUser) => y => y.JiraUserId != null,
                    _ => GridColumn(x.Member) is { } values ? FirstString(values) : null
                })
                .BuildAndApply(request);
            // A null With list counts as "not requested". Names must match exactly, so the deputy
            // column is keyed "DeputyManagers.Deputy", not "DeputyManagers".
            bool With(string name) => dataQuery.With?.Contains(name) == true;
            var withDomainController = With("DomainController"); var withOrganizations = With("Organizations"); var withJobTitles = With("JobTitles");
            var withDepartments = With("Departments"); var withLocations = With("Locations"); var withCompanies = With("Companies");
            var withOrgStructures = With("OrgStructures"); var withLocStructures = With("LocStructures"); var withManagers = With("Managers");
            var withCostCenters = With("CostCenters"); var withDeputyManagers = With("DeputyManagers.Deputy");
            // Each related column holds string.Empty unless its With flag is set.
            // Organization-based columns are joined with "\r\n" and keep null entries. Contact
            // columns are joined with ", " and drop null values first, so a person with phones "1"
            // and null shows "1". The org and location structure flags each fill both the name and
            // the full-path columns.
            var query2 = query.ApplyFilter(request?.Filters).ApplySorts(request?.Sorts)
                .Select(x => new PersonGridInlineDto { Id = x.Id, FirstName = x.FirstName, LastName = x.LastName, FullName = x.FirstName + " " + x.LastName,
                    DisplayName = x.DisplayName, DisplayValue = x.DisplayValue,
                    IdentificationNumber = x.IdentificationNumber, NationalIdNumber = x.NationalIdNumber, DomainControllerId = x.DomainControllerId,
                    DomainControllerName = withDomainController ? x.DomainController.Name : string.Empty,
                    Language = x.Language, PhotoFileResourceId = x.PhotoFileResourceId, Disabled = x.Disabled, EmploymentEnd = x.EmploymentEnd,
                    EmploymentStart = x.EmploymentStart, Notes = x.Notes, IsVIP = x.IsVIP, ExternalKey = x.ExternalKey,
                    OrganizationsNamesFormatted = withOrganizations ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.Organization.Name)) : string.Empty,
                    OrganizationsJobTitlesFormatted = withJobTitles ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.JobTitle)) : string.Empty,
                    OrganizationsDepartmentsFormatted = withDepartments ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.Department)) : string.Empty,
                    OrganizationsLocationsFormatted = withLocations ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.Location)) : string.Empty,
                    OrganizationsCompaniesFormatted = withCompanies ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.Company)) : string.Empty,
                    OrganizationsOrgStructureNamesFormatted = withOrgStructures ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.OrganizationalStructure.Name)) : string.Empty,
                    OrganizationsOrgStructureFullPathNamesFormatted = withOrgStructures ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.OrganizationalStructure.FullPathName)) : string.Empty,
                    OrganizationsLocStructureNamesFormatted = withLocStructures ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.LocationStructure.Name)) : string.Empty,
                    OrganizationsLocStructureFullPathNamesFormatted = withLocStructures ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.LocationStructure.FullPathName)) : string.Empty,
                    OrganizationsManagerNamesFormatted = withManagers ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.Manager.FirstName + " " + o.Manager.LastName)) : string.Empty,
                    OrganizationsCostCentersFormatted = withCostCenters ? string.Join("\r\n", x.OrganizationPerson.Select(o => o.CostCenter)) : string.Empty,
                    DeputyManagersFormatted = withDeputyManagers ? string.Join("\r\n", x.DeputyManagers.Select(d => d.Deputy.FirstName + " " + d.Deputy.LastName)) : string.Empty,
                    UserLogins = x.UserLogins, IsAgentServiceDesk = x.IsAgentServiceDesk, IsAgentManagement = x.IsAgentManagement, BusinessApprover = x.BusinessApprover,
                    LastLoginDate = x.LastLoginDate, IsJiraUser = x.JiraUserId != null,
                    ContactStationaryPhoneFormatted = string.Join(", ", x.ContactRelation.Where(c => c.Contact.StationaryPhone != null).Select(c => c.Contact.StationaryPhone)),
                    ContactMobilePhoneFormatted = string.Join(", ", x.ContactRelation.Where(c => c.Contact.MobilePhone != null).Select(c => c.Contact.MobilePhone)),
                    ContactEmailAddressFormatted = string.Join(", ", x.ContactRelation.Where(c => c.Contact.EmailAddress != null).Select(c => c.Contact.EmailAddress)) });
                

            // The grid filters and sorts were already applied to the entity query. The projected
            // query therefore gets a DataQuery carrying only Page and PageSize, or no
            // DataSourceRequest at all when the grid sent none.
            return await GetAllAsync(query2, new DataQuery { DataSourceRequest = request == null ? null
                : new Kendo.Mvc.UI.DataSourceRequest { Page = request.Page, PageSize = request.PageSize } });
            
        }

        /// <summary>
        /// The values a grid column joins that the person holds in another shape (of its
        /// organizations, deputies, contacts and manager groups); null for other columns.
        /// </summary>
        private static Expression<Func<PersonEF, IEnumerable<string>>> GridColumn(string member) => member switch
        {
            nameof(PersonGridInlineDto.OrganizationsNamesFormatted) => x => x.OrganizationPerson.Select(o => o.Organization.Name),
            nameof(PersonGridInlineDto.OrganizationsJobTitlesFormatted) => x => x.OrganizationPerson.Select(o => o.JobTitle),
            nameof(PersonGridInlineDto.OrganizationsDepartmentsFormatted) => x => x.OrganizationPerson.Select(o => o.Department),
            nameof(PersonGridInlineDto.OrganizationsLocationsFormatted) => x => x.OrganizationPerson.Select(o => o.Location),
            nameof(PersonGridInlineDto.OrganizationsCompaniesFormatted) => x => x.OrganizationPerson.Select(o => o.Company),
            nameof(PersonGridInlineDto.OrganizationsOrgStructureNamesFormatted) => x => x.OrganizationPerson.Select(o => o.OrganizationalStructure.Name),
            nameof(PersonGridInlineDto.OrganizationsOrgStructureFullPathNamesFormatted) => x => x.OrganizationPerson.Select(o => o.OrganizationalStructure.FullPathName),
            nameof(PersonGridInlineDto.OrganizationsLocStructureNamesFormatted) => x => x.OrganizationPerson.Select(o => o.LocationStructure.Name),
            nameof(PersonGridInlineDto.OrganizationsLocStructureFullPathNamesFormatted) => x => x.OrganizationPerson.Select(o => o.LocationStructure.FullPathName),
            nameof(PersonGridInlineDto.OrganizationsManagerNamesFormatted) => x => x.OrganizationPerson.Select(o => o.Manager.FirstName + " " + o.Manager.LastName),
            nameof(PersonGridInlineDto.OrganizationsCostCentersFormatted) => x => x.OrganizationPerson.Select(o => o.CostCenter),
            nameof(PersonGridInlineDto.DeputyManagersFormatted) => x => x.DeputyManagers.Select(d => d.Deputy.FirstName + " " + d.Deputy.LastName),
            nameof(PersonGridInlineDto.ContactStationaryPhoneFormatted) => x => x.ContactRelation.Select(c => c.Contact.StationaryPhone),
            nameof(PersonGridInlineDto.ContactMobilePhoneFormatted) => x => x.ContactRelation.Select(c => c.Contact.MobilePhone),
            nameof(PersonGridInlineDto.ContactEmailAddressFormatted) => x => x.ContactRelation.Select(c => c.Contact.EmailAddress),
            "ManagerGroups" => x => x.OrganizationPerson.Select(o => o.ManagerGroup.DisplayValue),
            _ => null
        };

        /// <summary>
        /// Checks within the base query built for an empty DataQuery. It is true only when that
        /// query holds the id and the record has a JiraUserId.
        /// </summary>
        public async Task<bool> IsJiraPerson(Guid id)
        {
            var query = await CreateBaseQueryForGetAll(new DataQuery(), null);

            return await query.Where(x => x.Id == id && x.JiraUserId != null).AnyAsync();
        }
        /// <summary>
        /// ExecuteUpdateAsync runs one UPDATE in the database without loading entities, so person
        /// entities already tracked by this context keep their old JiraUserId. It returns the
        /// number of rows changed, which is 0 when the id is not in the base query. Passing null
        /// clears the link.
        /// </summary>
        public async Task<int> EditJiraUserId(Guid id, string jiraUserId)
        {
            var query = await CreateBaseQueryForGetAll(new DataQuery(), null);

            return await query.Where(x => x.Id == id).ExecuteUpdateAsync(x =>
                {
                    x.SetProperty(y => y.JiraUserId, jiraUserId);
                }
            );
        }

        /// <summary>
        /// Same as GetAllAsync(DataQuery), restricted to persons that have a JiraUserId.
        /// </summary>
        public async Task<DataAccessResult<Person>> GetAllJiraAsync(DataQuery dataQuery)
        {
            var query = await CreateBaseQueryForGetAll(dataQuery, null);
            query = query.Where(x => x.JiraUserId != null);
            return await base.GetAllAsync(query, dataQuery);
        }
        
        /// <summary>
        /// Lists Jira-linked persons who hold the permission with code 100. A person qualifies
        /// through a role on one of their user identities or through the default role of a user
        /// group they belong to.
        /// </summary>
        public async Task<DataAccessResult<Person>> GetAllJiraAvailableToAssign(DataQuery dataQuery, List<PersonDataAccessLevel> accessLevels = null)
        {
            var q = await CreateBaseQueryForGetAll(dataQuery, accessLevels);


            q = q.Where(x => x.JiraUserId != null);

            // The access specification is applied here as well as being passed to
            // CreateBaseQueryForGetAll, so both restrictions hold when accessLevels is given.
            if (accessLevels != null)
            {
                var personAccessibleSpecification = new PersonAccessibleSpecification(accessLevels);
                q = q.Where(personAccessibleSpecification.ToExpression());
            }
            int _permissionCode = 100;
            // The role ids are loaded first, in a separate round trip, and the person query then
            // uses Contains against that list. If no role carries the code, the list is empty and
            // no person matches.
            var rolesWithPermission = await _context.Role
                .Where(r => r.RolePermissions.Any(rp => rp.Permission.Code == _permissionCode))
                .Select(r => r.Id)
                .ToListAsync();
            
            q = q.Where(p =>
                p.UserIdentity.Any(identity =>
                    identity.UserIdentityRole.Any(role =>
                        rolesWithPermission.Contains(role.RoleId)
                    )
                ) ||
                p.UserGroupMember.Any(group => rolesWithPermission.Contains(group.UserGroup.DefaultRoleId.Value))
            );

            return await GetAllAsync(q, dataQuery);
        }

        /// <summary>
        /// True when any OrganizationPerson row names this id as its manager; it blocks the calling
        /// thread, unlike HasSubordinatesAsync below.
        /// </summary>
        public bool HasSubordinates(Guid id)
        {
            return _context.OrganizationPerson.Any(x => x.ManagerId == id);
        }

        public Task<bool> HasSubordinatesAsync(Guid id)
        {
            return _context.OrganizationPerson.AnyAsync(x => x.ManagerId == id);
        }

        /// <summary>
        /// List.Remove returns true only if "UserIdentity" was present, and it changes the caller's
        /// DataQuery.With list. Removing the name before ApplyWith keeps identities from being
        /// included a second time without a filter. The filtered Include then loads only identities
        /// whose RemovedDate is empty. A null With list gives null, so no identities are included.
        /// </summary>
        public override Task<DataAccessResult<Person>> GetAsync(Guid id, DataQuery dataQuery)
        {
                  IQueryable<PersonEF> q;

        var wasFilter = dataQuery.With?.Remove("UserIdentity");
        if (wasFilter == true)
        {
            q = GetEntityRepository().Include(x => x.UserIdentity.Where(u => !u.RemovedDate.HasValue ));
        }
        else
        {
            q = GetEntityRepository();
        }
        q = ApplyWith(q, dataQuery);


            return base.GetAsync(q,id, dataQuery);
        }

        /// <summary>
        /// No-tracking is set before ApplyWith, and "UserIdentity" gets no special treatment here,
        /// so a requested include is applied as ApplyWith handles it.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAsNoTrackingAsync(Guid id, DataQuery dataQuery)
        {
            IQueryable<PersonEF> query = GetEntityRepository();

            query = ApplyWith(query.AsNoTracking(), dataQuery);
            return base.GetAsync(query, id, dataQuery);
        }


        /// <summary>
        /// Same as the GetAsync override, except the access specification is applied to the root
        /// set first. A person outside the caller's access levels is then not found even when the
        /// id exists. As in the override, "UserIdentity" is removed from the caller's With list.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAsync(Guid id, DataQuery dataQuery, List<PersonDataAccessLevel> accessLevels)
        {
            IQueryable<PersonEF> q;

            var wasFilter = dataQuery.With?.Remove("UserIdentity");
            q = GetEntityRepository();

            if (accessLevels != null)
            {
                var personAccessibleSpecification = new PersonAccessibleSpecification(accessLevels);
                q = q.Where(personAccessibleSpecification.ToExpression());
            }

            if (wasFilter == true)
            {
                q = q.Include(x => x.UserIdentity.Where(u => !u.RemovedDate.HasValue));
            }

            q = ApplyWith(q, dataQuery);

            return base.GetAsync(q, id, dataQuery);
        }

        /// <summary>
        /// Projects straight into the domain Person inside the query, without the mapper. Only the
        /// listed scalar fields are read, so navigation data is not loaded. Removed persons are not
        /// excluded, and an unknown id gives a result over an empty list.
        /// </summary>
        public async Task<DataAccessResult<Person>> GetAsync(Guid id)
        {
            var result = await _context.Person
                .Where(x => x.Id == id)
                .Select(x => new Person()
                {
                    Id = x.Id,
                    FirstName = x.FirstName,
                    LastName = x.LastName,
                    DisplayName = x.DisplayName,
                    Gender = x.Gender,
                    DirectoryServiceDn = x.DirectoryServiceDn,
                    DirectoryServiceObjectId = x.DirectoryServiceObjectId,
                    PhotoFileResourceId = x.PhotoFileResourceId,
                    DomainControllerId = x.DomainControllerId,
                    Disabled = x.Disabled,
                    Language = x.Language,
                    RedmineUserId = x.RedmineUserId,
                    UserLogins = x.UserLogins,
                    OrganizationalStructures = x.OrganizationalStructures,
                    Absent = x.Absent,
                    RemovedById = x.RemovedById,
                    RemovedDate = x.RemovedDate,
                    ExternalKey = x.ExternalKey,
                    ExternalName = x.ExternalName,
                    IsVIP = x.IsVIP,
                    EmploymentStart = x.EmploymentStart,
                }
                 )
                .ToListAsync();

            return new DataAccessResult<Person>(result);
        }

        /// <summary>
        /// Excludes removed persons and uses an empty DataQuery, so no With includes are applied.
        /// </summary>
        public async Task<DataAccessResult<Person>> GetAsNoTrackingAsync(Guid id)
        {
            IQueryable<PersonEF> q = GetEntityRepository();

            q = q.Where(x => !x.RemovedDate.HasValue);

            return await base.GetAsync(q.AsNoTracking(), id, new DataQuery());
        }

        /// <summary>
        /// Returns every person whose RemovedDate is empty, with no access-level restriction and no
        /// tracking.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAllAsNoTracking()
        {
            var query = GetEntityRepository();

            return base.GetAllAsync(query.Where(x => !x.RemovedDate.HasValue).AsNoTracking(), new DataQuery());
        }

        #endregion

        #region Specific methods

        /// <summary>
        /// Starts from the Person set directly rather than the base query, so no access-level
        /// narrowing is applied.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAllAssociatedWithDocumentAsync(Guid documentId, DataQuery dataQuery)
        {
            return GetAllAsync(
                _context.Person.Where(x => x.DocumentRelation.Any(y => y.DocumentId == documentId)), dataQuery);
        }

        /// <summary>
        /// Reads the id and names stored on the DocumentRelation rows instead of joining Person.
        /// The names are therefore the ones saved with the relation. There is no Distinct, so a
        /// person related twice appears twice.
        /// </summary>
        public Task<List<Person>> GetAllAssociatedWithDocumentForListAsync(Guid documentId)
        {
            var query = from issue in _context.DocumentRelation
                        where issue.DocumentId == documentId && issue.PersonId != null
                        select new Person()
                        {
                            Id = issue.PersonId.Value,
                            FirstName = issue.PersonFirstName,
                            LastName = issue.PersonLastName
                        };

            return query.ToListAsync();
        }

        /// <summary>
        /// Matches both the issue and the relation context. With EF Core's default null semantics,
        /// a null contextId matches relations that have no context.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAllAssociatedWithIssueAsync(Guid issueId, Guid? contextId)
        {
            return GetAllAsync(
                _context.Person.Where(x => x.IssueRelation.Any(y => y.IssueId == issueId && y.IssueRelationContextId == contextId)), new DataQuery());
        }

        /// <summary>
        /// Same selection as the overload above, but the caller's DataQuery is passed through
        /// instead of an empty one.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAllAssociatedWithIssueAsync(Guid issueId, Guid? contextId, DataQuery dataQuery)
        {
            return GetAllAsync(
                _context.Person.Where(x => x.IssueRelation.Any(y => y.IssueId == issueId && y.IssueRelationContextId == contextId)), dataQuery);
        }


        public async Task<DataAccessResult<Person>> GetAllAssigneePersonsOfIssue(Guid issueId, DataQuery dataQuery)
        {
            // Selects the Person of each Assignee relation on the issue, ordered by when the
            // relation was created. A person assigned through two relations appears twice.
            IQueryable<PersonEF> query = _context.IssueRelation
               .Where(x => x.IssueId == issueId && x.PersonId != null && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
               .Include(x => x.Person).ThenInclude(x => x.UserIdentity)
               .OrderBy(x => x.CreatedDate)
               .Select(x => x.Person);

            return await GetAllAsync(query, dataQuery);
        }

        public async Task<List<Person>> GetAllAssigneePersonsOfIssueAsNoTracking(Guid issueId)
        {
           var result = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.PersonId != null && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .Include(x => x.Person)
                .ThenInclude(x => x.UserIdentity)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.Person).AsNoTracking()
                .ToListAsync();

            // The query runs without tracking, and the mapper converts the PersonEF list into
            // domain Person objects.
            return mapper.Map<List<Person>>(result);
        }

        /// <summary>
        /// Same as the assignee ids below, but for the NewPerson context; the ids stay nullable
        /// even though null ones are filtered out.
        /// </summary>
        public Task<List<Guid?>> GetAllNewPersonIdsOfIssue(Guid issueId)
        {
            return _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.PersonId != null && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.NewPerson)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.PersonId).ToListAsync();
        }
        
        /// <summary>
        /// Ids of assignees in relation creation order; the earlier Where removes null PersonIds,
        /// so every row selected by the final .Value has an id.
        /// </summary>
        public Task<List<Guid>> GetAllAssigneePersonIdsOfIssue(Guid issueId)
        {
            return _context.IssueRelation
                .Where(x => x.IssueId == issueId)
                .Where(x => x.PersonId != null)
                .Where(x => x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.PersonId.Value).ToListAsync();
        }
        #endregion
    }
}
