/*
 * Reads and updates user groups through Entity Framework. It turns list requests into filtered,
 * access-restricted queries over the UserGroup and UserGroupMember sets. Most read methods build
 * an IQueryable step by step, adding hidden, disabled, group type, access-level and membership
 * conditions. They then pass it to the CRUD base GetAllAsync or project it straight into DTOs
 * together with a total count. Grid filters and sorts from a DataSourceRequest go through
 * DataFilterBuilder providers, including the HorizonFilter prefix handled at the end of the class.
 * Smaller helpers return single ids, names, addresses or member id lists, and a few methods change
 * rows in bulk with ExecuteUpdateAsync.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Specifications.UserGroups;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;
using Pelbefen.Web.DTO.Settings.DomainController;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class UserGroupDAORepository : CRUDDAORepository<UserGroup, UserGroupEF>
    {
        private const string MY_ORGANIZATIONAL_STRUCTURE_FILTER = "MyOrganizationalStructure";
        private const string MY_CONFIGURATION_ITEMS_FILTER = "MyConfigurationItems";
        private const string ORGANIZATIONAL_STRUCTURE_LEVEL_FILTER = "OrganizationalStructureLevel";
        private const string MEMBER_VALUE = "MEMBER";
        private const string MANAGER_VALUE = "MANAGER";
        // Auxilaries
        public const string HORIZON_FILTER = "HorizonFilter";
        public const string ATTRIBUTES = "Attributes";
        public const string ORGANIZATIONAL_STRUCTURES = "OrganizationalStructures";
        public const string ORGANIZATIONAL_STRUCTURE_ID = "OrganizationalStructureId";

        public UserGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Returns the unfiltered UserGroup set; GetAllForListAsync and GetAsNoTrakckingAsync start
        /// their queries from it.
        /// </summary>
        protected override DbSet<UserGroupEF> GetEntityRepository()
        {
            return _context.UserGroup;
        }

        /// <summary>
        /// Base of the name-phrase lookups below, which must not match a disabled group.
        /// </summary>
        private IQueryable<UserGroupEF> GetEntityRepositoryNonDisabled()
        {
            return _context.UserGroup.Where(x => !x.Disabled);
        }

        /// <summary>
        /// Hands the whole set over with an empty DataQuery, so nothing beyond the set itself
        /// restricts the query from here.
        /// </summary>
        public override Task<DataAccessResult<UserGroup>> GetAllAsync()
        {
            var q = _context.UserGroup;
            return base.GetAllAsync(q, new DataQuery());
        }

        public override Task<DataAccessResult<UserGroup>> GetAllAsync(DataQuery dataQuery)
        {
            // The user-group filter and sort providers are registered and applied to the request's
            // descriptors before the base GetAllAsync runs, so this step must stay ahead of the
            // base call.
            DataFilterBuilder<UserGroupEF> filterBuilder =
            new DataFilterBuilder<UserGroupEF>().AddUserGroupFiltersAndSorts(_context);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
            return base.GetAllAsync(dataQuery);
        }

        public Task<DataAccessResult<UserGroup>> GetAllByMailAsync(string mail, DataQuery dataQuery)
        {
            var q = _context.UserGroup.Where(x => x.EmailAddress.ToLower() == mail.ToLower());
            return base.GetAllAsync(q, dataQuery);
        }

        /// <summary>
        /// Builds one filtered, access-restricted set of group DTOs with an optional member list
        /// per group and a total count; "Members" and "Managers" in With act as switches here
        /// rather than as includes.
        /// </summary>
        public async Task<DataAccessResult<UserGroupDto>> GetAllWithMembersAsync(DataQuery dataQuery, List<UserGroupDataAccessLevel> accessLevels, bool includeHidden = true, int? groupType = null)
        {
            // Removing "Members" and "Managers" from With keeps them out of the includes later
            // applied from With, while the two flags keep whether each was asked for.
            bool addMembers = dataQuery.With?.Remove("Members") is true;
            bool odataWithManagersAlreadyRemoved = dataQuery.With?.Remove("Managers") is true;
            var q = _context.UserGroup.AsQueryable();


            if (!includeHidden)
                q = q.Where(x => !x.Hidden);

            if (groupType.HasValue)
                q = q.Where(x => (int)x.GroupType == groupType.Value);

            // A null access-level list skips the accessibility specification, so every group
            // passing the other filters stays visible.
            if (accessLevels != null)
            {
                Expression<Func<UserGroupEF, bool>> accessibleByPerson = new UserGroupAccessibleSpecification(accessLevels).ToExpression();
                q = q.Where(accessibleByPerson);
            }

            // The custom providers map grid members that are not plain columns to expressions; for
            // any other member they return null, meaning this provider supplies nothing for it.
            var filterBuilder = new DataFilterBuilder<UserGroupEF>()
                .AddFilterProvider(descriptor =>
                {
                    var value = descriptor.Value?.ToString() ?? "";
                    // The search text is upper-cased once and matched against the joined first and
                    // last name or either part alone, so "ann smi" finds "Ann Smith" through the
                    // joined name and "smith" finds it through the last name.
                    if (descriptor.Member == "MembersFormatted")
                    {
                        var name = value.ToUpper();
                        return group =>
                    group.UserGroupMember.Any(x => (x.Person.FirstName + " " + x.Person.LastName).ToUpper().Contains(name))
                    || group.UserGroupMember.Any(x => x.Person.FirstName.ToUpper().Contains(name))
                    || group.UserGroupMember.Any(x => x.Person.LastName.ToUpper().Contains(name));
                    }
                    else if (descriptor.Member == "ManagersFormatted")
                    {
                        // A group matches when its managing person's full name contains the text
                        // or any member of its managing group does; unlike MembersFormatted, the
                        // value is not upper-cased here.
                        return group =>
                        (group.ManagedByPerson.FirstName + " " + group.ManagedByPerson.LastName).Contains(value)
                        || group.ManagedByUserGroup.UserGroupMember.Any(x => (x.Person.FirstName + " " + x.Person.LastName).Contains(value));
                    }
                    else if (descriptor.Member == "OrganizationalStructureName")
                    {
                        return (group) => group.OrganizationalStructure.Name.ToUpper().Contains(value.ToUpper());
                    }
                    else if (descriptor.Member == "OrganizationalStructureFullPathName")
                    {
                        return (group) => group.OrganizationalStructure.FullPathName.ToUpper().Contains(value.ToUpper());
                    }
                    else if (descriptor.Member == "Disabled" && descriptor.Value is bool bitValue)
                    {
                        return group => group.Disabled == bitValue;
                    }
                    return null;
                })
                .AddSortProvider(sort =>
                {
                    // Sorting by ManagersFormatted orders on whether a managing person or managing
                    // group is set, not on any name, so groups with and without managers end up
                    // apart.
                    if (sort.Member == "ManagersFormatted")
                    {
                        return group => group.ManagedByPersonId.HasValue || group.ManagedByUserGroupId.HasValue;
                    }
                    else if (sort.Member == "OrganizationalStructureName")
                    {
                        return group => group.OrganizationalStructure.Name;
                    }
                    else if (sort.Member == "OrganizationalStructureFullPathName")
                    {
                        return group => group.OrganizationalStructure.FullPathName;
                    }

                    return null;
                });
            // The horizon provider is registered before BuildAndApply so that HorizonFilter
            // members are handled along with the custom ones.
            filterBuilder = ApplyHorizonFilter(filterBuilder, dataQuery.DataSourceRequest);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);


            // Only the list query type carries ExcludeAssignedToPersonId; when it is set, groups
            // in which that person is a member are dropped before the page and the count are
            // taken.
            if (dataQuery is GetUserGroupListQuery userGroupListQuery &&
        userGroupListQuery.ExcludeAssignedToPersonId is Guid excludedPersonId)
            {
                q = q.Where(x => !x.UserGroupMember.Any(m => m.PersonId == excludedPersonId));
            }

            // The projection runs in the database, and DomainController, OrganizationalStructure
            // and DefaultRole become null when their key or navigation is absent.
            // ManagersFormatted is the managing person's FullName only when Managers was requested
            // and such a person exists. Otherwise it is the comma-joined FullNames of the managing
            // group's members, for example "Ann Lee, Bo Kim", or null when there is no managing
            // group.
            var items = await q
                .ApplyDataQuery(dataQuery)
                .Select(x => new UserGroupDto()
                {
                    Id = x.Id,
                    GroupType = x.GroupType,
                    Name = x.Name,
                    Disabled = x.Disabled,
                    DisplayName = x.DisplayName,
                    Description = x.Description,
                    EmailAddress = x.EmailAddress,
                    DomainController = x.DomainControllerId.HasValue ? new DomainControllerDto() { Id = x.DomainControllerId.Value, Name = x.DomainController.Name } : null,
                    DirectoryServiceObjectId = x.DirectoryServiceObjectId,
                    DomainGroupType = x.DomainGroupType,
                    DefaultRoleId = x.DefaultRoleId,
                    OrganizationalStructureId = x.OrganizationalStructureId,
                    OrganizationalStructure = x.OrganizationalStructure != null ? new OrganizationalStructureDto()
                    {
                        Id = x.OrganizationalStructure.Id,
                        Name = x.OrganizationalStructure.Name,
                        FullPathName = x.OrganizationalStructure.FullPathName,

                    } : null,
                    DefaultRole = x.DefaultRole != null ? new RoleDto()
                    {
                        Id = x.DefaultRole.Id,
                        Name = x.DefaultRole.Name,
                        Description = x.DefaultRole.Description,
                        IsAgentServiceDesk = x.DefaultRole.IsAgentServiceDesk
                    } : null,
                    ManagersFormatted = odataWithManagersAlreadyRemoved && x.ManagedByPerson != null
                    ? x.ManagedByPerson.FullName
                    : x.ManagedByUserGroup != null ? string.Join(", ", x.ManagedByUserGroup.UserGroupMember.Select(m => m.Person.FullName)) : null,
                    OrganizationContractBillingRateUnitMultiplierId = x.OrganizationContractBillingRateUnitMultiplierId,

                })
                .ToListAsync();

            // Members are loaded with one extra query limited to the ids of the fetched items,
            // then grouped in memory by group id.
            if (addMembers)
            {
                var ids = items.Select(g => g.Id);
                var ous = _context.UserGroupMember
                    .Where(x => ids.Contains(x.UserGroupId));
                // Distinct on the (PersonId, name) pairs stops ToDictionary from throwing on a
                // duplicate key when the same member row repeats in one group. Each inner
                // dictionary maps PersonId to "First Last" and is filled from pairs ordered by
                // name.
                var membersTotals = (await ous
                     .Select(x => new { x.UserGroupId, x.PersonId, PersonFullName = x.Person.FirstName + " " + x.Person.LastName })
                    .ToListAsync())
                    .GroupBy(x => x.UserGroupId)
                    .ToDictionary(g => g.Key, g => g
                        .Select(x => new { x.PersonId, x.PersonFullName })
                        .Distinct()
                        .OrderBy(x => x.PersonFullName)
                    .ToDictionary(x => x.PersonId, x => x.PersonFullName));


                foreach (var g in items)
                {
                    // Groups without member rows get an empty collection rather than null.
                    g.Members = membersTotals.TryGetValue(g.Id, out var persons) ? persons : [];
                }
            }

            var _result = new DataAccessResult<UserGroupDto>(items);

            // The total is counted on q with filters, sorts and includes reapplied, not on items,
            // so it can exceed items.Count when ApplyDataQuery limits the page.
            _result.SetTotalCount(await q.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

            return _result;
        }

        /// <summary>
        /// Restricts to one group type and always applies the access-level specification before the
        /// base GetAllAsync applies the DataQuery.
        /// </summary>
        public Task<DataAccessResult<UserGroup>> GetAllForTypeAsync(UserGroupType type, List<UserGroupDataAccessLevel> accessLevels, DataQuery dataQuery, bool includeHidden = true)
        {
            var q = _context.UserGroup.Where(x => (int)x.GroupType == (int)type);
            if (!includeHidden)
                q = q.Where(x => !x.Hidden);

            Expression<Func<UserGroupEF, bool>> expressionUtil = new UserGroupAccessibleSpecification(accessLevels).ToExpression();
            q = q.Where(expressionUtil);

            return GetAllAsync(q, dataQuery);
        }

        public Task<DataAccessResult<UserGroup>> GetByDomainObjectId(string domainUserGroupId)
        {
            // Appending an empty string turns a null on either side into an empty string before
            // upper-casing, so the comparison ignores case and a null argument matches groups
            // whose object id is null or empty.
            var q = _context.UserGroup.Where(x => (x.DirectoryServiceObjectId + "").ToUpper() == (domainUserGroupId + "").ToUpper());
            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// A group matches when it belongs to the given controller, either by id or by the
        /// controller's address, and has exactly the given DN.
        /// </summary>
        public async Task<Guid?> GetUserGroupIdByDomain(Guid domainControllerId, string domainControllerAddressOrName, string dn)
        {
            var id = await _context.UserGroup
                .Where(x => (x.DomainControllerId == domainControllerId || x.DomainController.DomainControllerAddress == domainControllerAddressOrName) && x.DirectoryServiceDn == dn)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // FirstOrDefaultAsync yields Guid.Empty when no row matches, and that is reported as
            // null.
            return id == Guid.Empty ? null : id;
        }

        public async Task<Guid?> GetUserGroupIdByName(string name)
        {
            // The match ignores case, and with no ordering any one of several groups sharing the
            // name may be returned.
            var id = await _context.UserGroup
                .Where(x => x.Name.ToUpper() == name.ToUpper())
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            return id == Guid.Empty ? null : id;
        }

        /// <summary>
        /// Returns null when no group has this id.
        /// </summary>
        public async Task<string> GetUserGroupDn(Guid groupId)
        {
            return await _context.UserGroup.Where(x => x.Id == groupId)
                .Select(x => x.DirectoryServiceDn).FirstOrDefaultAsync();
        }

        public async Task<string> GetUserGroupName(Guid groupId)
        {
            // Falls back to Name when DisplayName is null, and returns null when the group does
            // not exist.
            return await _context.UserGroup.Where(x => x.Id == groupId)
                .Select(x => x.DisplayName ?? x.Name).FirstOrDefaultAsync();
        }

        public async Task<string> GetUserGroupEmail(Guid groupId)
        {
            return await _context.UserGroup.Where(x => x.Id == groupId)
                .Select(x => x.EmailAddress).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Collects the managing person and every member of the managing group. Both sources can
        /// apply at once and the list is not de-duplicated, so a person found in both appears
        /// twice.
        /// </summary>
        public async Task<List<Guid>> GetUserGroupManagerIds(Guid groupId)
        {
            IQueryable<UserGroupEF> q = _context.UserGroup;

            q = q.Where(x => x.Id == groupId);

            // For a missing group or one without a managing person this is null and adds nothing.
            var managedByPersonId = await q
                .Select(x => x.ManagedByPersonId)
                .FirstOrDefaultAsync();

            // The extra ManagedByUserGroupId condition makes the result null for groups without a
            // managing group, which the null check below relies on.
            var memberIds = await q.Where(x => x.ManagedByUserGroupId.HasValue)
                .Select(x => new
                {
                    ids = x.ManagedByUserGroup.UserGroupMember.Select(m => m.PersonId).ToList()
                }).FirstOrDefaultAsync();

            var managers = new List<Guid>();
            if (managedByPersonId.HasValue) managers.Add(managedByPersonId.Value);
            if (memberIds != null && memberIds.ids.Any()) managers.AddRange(memberIds.ids);
            return managers;
        }

        /// <summary>
        /// With domainControllerId set, only members whose person belongs to that controller are
        /// returned.
        /// </summary>
        public async Task<List<Guid>> GetUserGroupMemberPersonIds(Guid id, Guid? domainControllerId = null)
        {
            IQueryable<UserGroupMemberEF> q = _context.UserGroupMember;
            q = q.Where(x => x.UserGroupId == id);

            if (domainControllerId.HasValue)
            {
                q = q.Where(x => x.Person.DomainControllerId == domainControllerId);
            }

            return await q.Select(x => x.PersonId).ToListAsync();
        }

        /// <summary>
        /// Members whose person is marked Absent are left out.
        /// </summary>
        public async Task<List<Guid>> GetPresentUserGroupMemberPersonIds(Guid id)
        {
            return await _context.UserGroupMember
                .Where(x => x.UserGroupId == id)
                .Where(x => !x.Person.Absent)
                .Select(x => x.PersonId)
                .ToListAsync();
        }

        /// <summary>
        /// Only CONFIGURATION groups that the user belongs to are returned; a null dataQuery
        /// becomes an empty one.
        /// </summary>
        public Task<DataAccessResult<UserGroup>> GetAssigneeGroupForUser(Guid userId, DataQuery dataQuery = null)
        {
            return GetAllAsync(_context.UserGroup
                .Where(x => x.GroupType == UserGroupType.CONFIGURATION && x.UserGroupMember.Any(x => x.PersonId == userId)), dataQuery ?? new DataQuery());
        }

        public Task<DataAccessResult<UserGroup>> GetAllWithDefaultRoleIncludingRemoved(Guid roleId)
        {
            // IgnoreQueryFilters lifts every global filter, which is how removed groups come back.
            // The horizon is therefore restricted again by hand, so that only groups of the
            // current DralaDexId are returned.
            return GetAllAsync(_context.UserGroup.IgnoreQueryFilters().Where(x => x.DralaDexId == _context.DralaDexId && x.DefaultRoleId == roleId), new DataQuery());
        }

        public async Task<List<Guid>> GetAllUserGroupIdsForUser(Guid? userId, DataQuery dataQuery = null, bool includeHidden = true, bool includeSubgroups = false)
        {
            var q = _context.UserGroup.Where(x => x.UserGroupMember.Any(x => x.PersonId == userId));
            if (!includeHidden)
                q = q.Where(x => !x.Hidden);

            // Trace of the subgroup loop: user in A, B managed by A, C managed by B. ids starts as
            // [A], level [B] makes it [A,B], level [C] makes it [A,B,C], and an empty level ends
            // the loop. Excluding ids already collected stops a managing cycle from repeating
            // forever.
            var ids = await q.Select(x => x.Id).ToListAsync();
            // Subgroups are the groups managed by these groups, level by level down.
            for (var level = ids; includeSubgroups && level.Count > 0; ids.AddRange(level))
                level = await _context.UserGroup.Where(x => x.ManagedByUserGroupId.HasValue && level.Contains(x.ManagedByUserGroupId.Value) && !ids.Contains(x.Id))
                    .Select(x => x.Id).ToListAsync();
            // The loop extends this same list, so direct groups come first and subgroups follow
            // level by level.
            return ids;
        }

        /// <summary>
        /// Builds a light list of enabled, accessible groups that meet the query's person, id, type
        /// and exclusion options, and returns it as one page plus a total.
        /// </summary>
        public async Task<DataAccessResult<UserGroupListInLineDto>> GetAllForListAsync(List<UserGroupDataAccessLevel> accesslevels, GetUserGroupForListDataQuery dataQuery, bool includeHidden = true)
        {
            IQueryable<UserGroupEF> q = GetEntityRepository();
            Expression<Func<UserGroupEF, bool>> expressionUtil = new UserGroupAccessibleSpecification(accesslevels).ToExpression();

            q = q.Where(expressionUtil);

            q = q.Where(x => !x.Disabled);

            if (!includeHidden)
            {
                q = q.Where(x => !x.Hidden);
            }

            // Default ordering by DisplayValue; request sorts are applied to the query further
            // down.
            q = q.OrderBy(x => x.DisplayValue);


            if (dataQuery.PersonId != null)
                q = q.Where(x => x.UserGroupMember.Any(m => m.PersonId == dataQuery.PersonId));

            // A null or empty UserGroupIds list adds no restriction rather than matching nothing.
            if (dataQuery.UserGroupIds?.Any() == true)
            {
                q = q.Where(x => dataQuery.UserGroupIds.Contains(x.Id));
            }

            if (dataQuery.Type != null)
            {
                // Type is cast to the enum and compared as int, in the same way as
                // GetAllForTypeAsync.
                var userGroupType = (UserGroupType)dataQuery.Type;
                q = q.Where(x => (int)x.GroupType == (int)userGroupType);
            }

            if (dataQuery.ExcludeAssignedToPersonId != null)
            {
                q = q.Where(x => !x.UserGroupMember.Any(m => m.PersonId == dataQuery.ExcludeAssignedToPersonId));
            }

            // The builder first prepares the request's descriptors, and then the same filters and
            // sorts are applied to q directly.
            var filterBuilder = new DataFilterBuilder<UserGroupEF>();
            filterBuilder.AddUserGroupFiltersAndSorts(_context);

            filterBuilder = ApplyHorizonFilter(filterBuilder, dataQuery.DataSourceRequest);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            q = q.ApplyFilter(dataQuery.DataSourceRequest?.Filters);
            q = q.ApplySorts(dataQuery.DataSourceRequest?.Sorts);
            // Description is read only when WithDescription is set and is null in every row
            // otherwise.
            var items = await q
                .ApplyDataQuery(dataQuery)
                .Select(x => new UserGroupListInLineDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    DisplayName = x.DisplayName,
                    DisplayValue = x.DisplayValue,
                    Description = dataQuery.WithDescription ? x.Description : null,
                    OrganizationContractBillingRateUnitMultiplierId = x.OrganizationContractBillingRateUnitMultiplierId
                })
                .ToListAsync();

            var _result = new DataAccessResult<UserGroupListInLineDto>(items);

            // Counts q without ApplyDataQuery, so the total covers all matches of the filters and
            // sorts rather than the current items.
            _result.SetTotalCount(await q.CountAsync());

            return _result;
        }
        /// <summary>
        /// Groups the user belongs to. activeGroupOnly drops disabled groups, includeHidden false
        /// drops hidden ones, and null accessLevels skips the access specification.
        /// </summary>
        public Task<DataAccessResult<UserGroup>> GetAllUserGroupForUser(Guid? userId, List<UserGroupDataAccessLevel> accessLevels, DataQuery dataQuery = null, bool activeGroupOnly = false, bool includeHidden = true)
        {
            var q = _context.UserGroup.Where(x => x.UserGroupMember.Any(x => x.PersonId == userId));
            if (activeGroupOnly)
                q = q.Where(x => !x.Disabled);

            if (!includeHidden)
                q = q.Where(x => !x.Hidden);

            if (accessLevels != null)
            {
                Expression<Func<UserGroupEF, bool>> expressionUtil = new UserGroupAccessibleSpecification(accessLevels).ToExpression();
                q = q.Where(expressionUtil);
            }

            return GetAllAsync(q, dataQuery ?? new DataQuery());
        }

        /// <summary>
        /// AsNoTracking returns an entity the context does not track, so changes made to it are not
        /// saved by a later SaveChanges unless it is attached again.
        /// </summary>
        public async Task<DataAccessResult<UserGroup>> GetAsNoTrakckingAsync(Guid id)
        {
            var q = GetEntityRepository();

            return await base.GetAsync(q.AsNoTracking(), id, new DataQuery());
        }

        public async Task<DataAccessResult<List<UserGroupNamesDto>>> GetDistinctUserGroupsAsync(List<UserGroupDataAccessLevel> accessLevels, bool includeHidden = true)
        {
            // Groups whose Name is null, empty or whitespace are skipped.
            var userGroupNames =  _context.UserGroup.Where(x => !string.IsNullOrWhiteSpace(x.Name));

            if (!includeHidden)
            userGroupNames = userGroupNames.Where(x => !x.Hidden);

            if (accessLevels != null)
            {
                Expression<Func<UserGroupEF, bool>> expressionUtil = new UserGroupAccessibleSpecification(accessLevels).ToExpression();
                userGroupNames = userGroupNames.Where(expressionUtil);
            }

            // Projects the name, the id as a string and the display name, and applies Distinct to
            // these rows.
            return new DataAccessResult<List<UserGroupNamesDto>>(await userGroupNames.Select(x => new UserGroupNamesDto()
            {
                Name = x.Name,
                Id = x.Id.ToString(),
                DisplayName = x.DisplayName
            }).Distinct().ToListAsync());
        }

        /// <summary>
        /// True when at least one member's person is not Absent.
        /// </summary>
        public async Task<bool> AnyPresentMember(Guid id)
        {
            return await _context.UserGroupMember
                .Where(x => x.UserGroupId == id)
                .Where(x => !x.Person.Absent).AnyAsync();
        }

        public async Task<bool> UserGroupNameEqualsPhraseAsync(Guid groupId, string phrase)
        {
            // A null or empty phrase returns false without a query. Otherwise the group must be
            // enabled and its name must equal the phrase, ignoring case.
            if (string.IsNullOrEmpty(phrase))
                return false;

            return await GetEntityRepositoryNonDisabled()
                .Where(x => x.Id == groupId && x.Name.ToUpper() == phrase.ToUpper()).AnyAsync();
        }

        public async Task<List<Guid>> GetMembersOfUserGroupByNameEqualsPhraseAsync(string phrase)
        {
            // Returns the person ids of members of every enabled group whose name equals the
            // phrase ignoring case; a person in two such groups appears twice.
            if (string.IsNullOrEmpty(phrase))
                return new List<Guid>();

            return await GetEntityRepositoryNonDisabled()
                .Include(x => x.UserGroupMember)
                .Where(x => x.Name.ToUpper() == phrase.ToUpper())
                .SelectMany(x => x.UserGroupMember)
                .Select(x => x.PersonId).ToListAsync();
        }

        /// <summary>
        /// Shared path for the name lookups. A blank phrase yields an empty list, the filter
        /// delegate decides how Name must match, and only enabled groups, optionally of one type,
        /// are returned.
        /// </summary>
        private async Task<List<Guid>> GetUserGroupIdsByNameAsync(string phrase, Func<IQueryable<UserGroupEF>, string, IQueryable<UserGroupEF>> filter, UserGroupType? userGroupType = null)
        {
            if (string.IsNullOrWhiteSpace(phrase))
                return new List<Guid>();

            var q = _context.UserGroup.Where(x => !x.Disabled);
            q = filter(q, phrase);
            if (userGroupType != null)
            {
                q = q.Where(x => x.GroupType == userGroupType.Value);
            }

            return await q.Select(x => x.Id).ToListAsync();
        }

        public Task<List<Guid>> GetUserGroupIdsByNameEqualsPhraseAsync(string phrase, UserGroupType? userGroupType = null)
        {
            return GetUserGroupIdsByNameAsync(phrase, (q, p) => q.Where(x => x.Name.ToUpper() == p.ToUpper()), userGroupType);
        }

        public Task<List<Guid>> GetUserGroupIdsByNameContainsPhraseAsync(string phrase, UserGroupType? userGroupType = null)
        {
            // Substring match ignoring case, so "sup" finds both "Support" and "IT Support L2".
            return GetUserGroupIdsByNameAsync(phrase, (q, p) => q.Where(x => x.Name.ToUpper().Contains(p.ToUpper())), userGroupType);
        }

        /// <summary>
        /// Object ids of groups synchronized from this controller under the given configuration;
        /// groups without an object id are left out.
        /// </summary>
        public async Task<List<string>> GetAllUserGroupObjectIdsByDomainId(Guid domainControllerId, Guid configId)
        {
            return await _context.UserGroup
                .Where(x => x.DomainControllerId == domainControllerId && x.DirectoryServiceSynchronizationConfigurationId == configId && !string.IsNullOrEmpty(x.DirectoryServiceObjectId))
                .Select(x => x.DirectoryServiceObjectId).ToListAsync();
        }

        /// <summary>
        /// Disables every group with this object id through one set-based update that writes
        /// straight to the database without loading entities, stamping DisabledDate with the UTC
        /// time.
        /// </summary>
        public async Task MarkAsDisabledByDirectoryServiceObjectId(string objectId)
        {
            var userGroupIds = await _context.UserGroup
                .Where(x => x.DirectoryServiceObjectId == objectId)
                .Select(x => x.Id)
                .ToListAsync();
            // With no matching group, no update statement is sent.
            if (!userGroupIds.Any()) return;
            await _context.UserGroup.Where(x => userGroupIds.Contains(x.Id))
                .ExecuteUpdateAsync(x => x
                .SetProperty(x => x.Disabled, true)
                .SetProperty(x => x.DisabledDate, DateTime.UtcNow));
        }

        /// <summary>
        /// Reverses the disable: Disabled becomes false and DisabledDate is cleared, again as one
        /// bulk update.
        /// </summary>
        public async Task UnMarkDisabledByDirectoryServiceObjectId(string objectId)
        {
            var userGroupIds = await _context.UserGroup
                .Where(x => x.DirectoryServiceObjectId == objectId)
                .Select(x => x.Id)
                .ToListAsync();
            if (!userGroupIds.Any()) return;
            await _context.UserGroup.Where(x => userGroupIds.Contains(x.Id))
                .ExecuteUpdateAsync(x => x
                .SetProperty(x => x.Disabled, false)
                .SetProperty(x => x.DisabledDate, (DateTime?)null));
        }

        /// <summary>
        /// Groups without a domain controller get their DomainGroupType cleared in one bulk update.
        /// </summary>
        public async Task ResetDomainGroupTypeToNullIfEmptyDomainController()
        {
            await _context.UserGroup.Where(x => !x.DomainControllerId.HasValue)
                .ExecuteUpdateAsync(x => x.SetProperty(x => x.DomainGroupType, (DomainGroupType?)null));
        }

        /// <summary>
        /// Adds the horizon provider to the builder and returns the same builder so callers can
        /// keep chaining.
        /// </summary>
        private DataFilterBuilder<UserGroupEF> ApplyHorizonFilter(DataFilterBuilder<UserGroupEF> filterBuilder, Kendo.Mvc.UI.DataSourceRequest dataSourceRequest)
        {
            filterBuilder.AddFilterProvider(d => GetUserGroupHorizonFilter(d));

            return filterBuilder;
        }

        // The console's user group filter sends HorizonFilter.Name and HorizonFilter.Description.
        private Expression<Func<UserGroupEF, bool>>? GetUserGroupHorizonFilter(Kendo.Mvc.FilterDescriptor d)
        {
            // For example, "HorizonFilter.Description" gives "Description", while a member without
            // the prefix gives null and is rejected below.
            var member = d.Member.StartsWith(HORIZON_FILTER + ".") ? d.Member.Substring(HORIZON_FILTER.Length + 1) : null;
            // Only Name and Description are supported; any other member returns null, so this
            // provider contributes nothing for it.
            if (member != nameof(UserGroupEF.Name) && member != nameof(UserGroupEF.Description))
                return null;
            // A new descriptor with the stripped member keeps the original operator and value and
            // is turned into an expression over UserGroupEF.
            return new Kendo.Mvc.FilterDescriptor(member, d.Operator, d.Value).GetFilterExpression<UserGroupEF>();
        }
    }
}
