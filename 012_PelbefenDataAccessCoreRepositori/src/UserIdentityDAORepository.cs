/*
 * Reads and updates user identity rows through Entity Framework Core and returns them as domain
 * UserIdentity objects via the inherited CRUD repository and AutoMapper. Lookups by login, person
 * and role build an IQueryable and hand it to the base GetAllAsync, while the single-argument
 * GetAllAsync override adds soft-delete filtering, grid filter and sort providers and optional
 * includes. Role and permission checks look at roles assigned directly to the identity and then at
 * default roles of the user groups its person belongs to. Flag setters write straight to the
 * database with ExecuteUpdateAsync instead of through SaveChanges.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UserIdentityDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.Users.UserIdentity, UserIdentityEF>
{
    public UserIdentityDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the UserIdentity set that the base class and most queries here start from.
    /// </summary>
    protected override DbSet<UserIdentityEF> GetEntityRepository() => _context.UserIdentity;

    /// <summary>
    /// Matches identities linked to the login id through UserIdentityLogin and passes the query to
    /// the two-argument base overload, so the soft-delete filter and includes of the override below
    /// are not part of it.
    /// </summary>
    public Task<DataAccessResult<Pelbefen.Domain.Entities.Users.UserIdentity>> GetAllForLoginAsync(Guid loginId, DataQuery dataQuery)
    {
        return GetAllAsync(_context.UserIdentity.Where(e => e.UserIdentityLogin.Any(z => z.UserLoginId == loginId)), dataQuery);
    }

    /// <summary>
    /// Returns every identity with a login whose username equals the given value, not only the
    /// first one, using a default DataQuery.
    /// </summary>
    public Task<DataAccessResult<Pelbefen.Domain.Entities.Users.UserIdentity>> GetFirstOrDefaultAsync(string login)
    {
        return GetAllAsync(_context.UserIdentity.Where(e => e.UserLogin
            .Any(l =>
                l.Username == login)),
            new DataQuery());
    }

    public async Task<Guid?> GetFirstIdentityIdByLogin(string login)
    {
        var id = await _context.UserIdentity
            .Where(x => x.UserLogin.Any(y => y.Username == login))
            .Select(x => x.Id)
            .FirstOrDefaultAsync();
        // FirstOrDefaultAsync on a Guid projection yields Guid.Empty when nothing matches, so that
        // case becomes null; a row whose id is itself Guid.Empty would also come back as null.
        return id != Guid.Empty ? id : null;
    }

    public async Task<Guid?> GetFirstIdentityIdByPersonId(Guid? personId)
    {
        var id = await _context.UserIdentity
            .Where(x => x.PersonId == personId)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();
        // Same Guid.Empty to null conversion as the login lookup.
        return id != Guid.Empty ? id : null;
    }

    public Task<DataAccessResult<Pelbefen.Domain.Entities.Users.UserIdentity>> GetAllForPersonAsync(Guid personId, DataQuery dataQuery)
    {
        // Filters through the Person navigation rather than the PersonId column used by
        // GetFirstIdentityIdByPersonId.
        return GetAllAsync(_context.UserIdentity.Where(e => e.Person.Id == personId), dataQuery);
    }

    /// <summary>
    /// Loads the identity and then fills in full Role objects, with their permissions, for both its
    /// direct roles and its groups' default roles, using one extra roles query.
    /// </summary>
    public async Task<DataAccessResult<Pelbefen.Domain.Entities.Users.UserIdentity>> GetWithPermissionsAsync(Guid userIdentityId)
    {
        // The first query brings the person's group memberships with their groups and the direct
        // role links, untracked, and only when the identity is not removed.
        var result = await GetAllAsync(
            _context.UserIdentity
                .AsNoTracking()
                .Include(e => e.Person)
                    .ThenInclude(e => e.UserGroupMember)
                    .ThenInclude(e => e.UserGroup)
                .Include(e => e.UserIdentityRole)
                .Where(e => e.RemovedDate == null && e.Id == userIdentityId),
            new DataQuery());

        // Data is read with a null-conditional, so a result without data skips the role loading
        // and is returned as it is.
        var identity = result.Data?.FirstOrDefault();

        if (identity is not null)
        {
            // Collects group default role ids, dropping groups that have none.
            var roleIdsFromGroups = identity.Person.UserGroupMember
                .Select(x => x.UserGroup?.DefaultRoleId)
                .Where(x => x is not null)
                .Select(x => x!.Value)
                .ToList();

            var roleIdsFromIdentity = identity.UserIdentityRole
                .Select(x => x.RoleId)
                .ToList();

            // Merges both id lists without duplicates, e.g. group default role A plus direct roles
            // A and B gives {A, B}, so each role is fetched once.
            var uniqueRoleIds = roleIdsFromGroups.Concat(roleIdsFromIdentity).Distinct();

            // Contains over the id list lets one query load all needed roles together with their
            // RolePermissions and Permission rows.
            var roles = await _context.Role
                .AsNoTracking()
                .Where(r => uniqueRoleIds.Contains(r.Id))
                .Include(x => x.RolePermissions)
                 .ThenInclude(x => x.Permission)
                .ToListAsync();

            // Mapped roles are written onto the domain objects already held in result, so the
            // returned result carries them without a new query.
            foreach (var groupMember in identity.Person.UserGroupMember)
            {
                if (groupMember.UserGroup?.DefaultRoleId is not null)
                {
                    groupMember.UserGroup.DefaultRole =
                        mapper.Map<Role>(roles.FirstOrDefault(x => x.Id == groupMember.UserGroup.DefaultRoleId));
                }
            }
            // A direct role link whose RoleId is missing from the loaded roles gets whatever the
            // mapper returns for a null source.
            foreach (var identityRole in identity.UserIdentityRole)
            {
                identityRole.Role = mapper.Map<Role>(roles.FirstOrDefault(x => x.Id == identityRole.RoleId));
            }
        }

        return result;
    }

    /// <summary>
    /// Used for grid-style listing: starts from the UserIdentity set, drops soft-deleted rows, then
    /// applies filter, sort and include options from dataQuery.
    /// </summary>
    public override Task<DataAccessResult<Domain.Entities.Users.UserIdentity>> GetAllAsync(DataQuery dataQuery)
    {
        IQueryable<UserIdentityEF> query = GetEntityRepository();
        // Rows with a RemovedDate are treated as deleted and never listed here.
        query = query.Where(x => x.RemovedDate == null);

        var filterBuilder = new DataFilterBuilder<UserIdentityEF>();
        // FilterExpression and SortExpression are registered as providers and the builder is then
        // run over the request's data source.
        filterBuilder
            .AddFilterProvider(FilterExpression)
            .AddSortProvider(SortExpression)
            .BuildAndApply(dataQuery.DataSourceRequest);

        // Must run before the base call so requested navigations are part of the executed query.
        query = ApplyWith(query, dataQuery);

        return base.GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// The three public wrappers differ only in the role kind they pass.
    /// </summary>
    public Task<List<Guid>> GetUserIdentityIdsWithAgentServiceDeskWithoutSystemPersons() =>
            GetUserIdentityIdsWithAgentRoleWithoutSystemPersons(UserRoleKind.AgentServiceDesk);

    public Task<List<Guid>> GetUserIdentityIdsWithAgentManagementWithoutSystemPersons() =>
            GetUserIdentityIdsWithAgentRoleWithoutSystemPersons(UserRoleKind.AgentManagement);

    public Task<List<Guid>> GetUserIdentityIdsWithBusinessApproverWithoutSystemPersons() =>
            GetUserIdentityIdsWithAgentRoleWithoutSystemPersons(UserRoleKind.BusinessApprover);

    /// <summary>
    /// Returns ids of identities of enabled persons without a SystemCode that hold a role of the
    /// given kind directly; group default roles are not considered here, unlike HasAgentRole.
    /// </summary>
    private Task<List<Guid>> GetUserIdentityIdsWithAgentRoleWithoutSystemPersons(UserRoleKind roleKind)
    {
        var query = GetEntityRepository()
            .Where(x => !x.Person.Disabled
                        && x.Person.SystemCode == null);

        query = roleKind switch
        {
            UserRoleKind.AgentServiceDesk => query.Where(x => x.UserIdentityRole.Any(x => x.Role.IsAgentServiceDesk)),
            UserRoleKind.AgentManagement => query.Where(x => x.UserIdentityRole.Any(x => x.Role.IsAgentManagement)),
            UserRoleKind.BusinessApprover => query.Where(x => x.UserIdentityRole.Any(x => x.Role.BusinessApprover)),
            _ => throw new ArgumentOutOfRangeException(nameof(roleKind))
        };

        return query.Select(x => x.Id).ToListAsync();
    }

    /// <summary>
    /// Only directly assigned role ids; roles inherited from group defaults are not included.
    /// </summary>
    public async Task<List<Guid>> GetUserIdentityRoles(Guid? userIdentityId) =>
        await _context.UserIdentityRole.Where(x => x.UserIdentityId == userIdentityId).Select(x => x.RoleId).ToListAsync();


    /// <summary>
    /// An identity has the permission when any direct role grants the permission code, or any group
    /// its person belongs to has a default role granting it.
    /// </summary>
    public async Task<bool> HasPermission(Guid userIdentityId, int permissionCode)
    {
        var identityRoleQuery = GetEntityRepository()
            .Where(x => x.Id == userIdentityId).Where(x => x.UserIdentityRole.Any(x =>
                x.Role.RolePermissions.Any(y =>
                    y.Permission.Code == permissionCode)));

        var groupQuery = _context.UserGroup
            .Where(x =>
                x.UserGroupMember.Any(x => x.Person.UserIdentity.Any(x => x.Id == userIdentityId))
                && (x.DefaultRoleId != null && x.DefaultRole.RolePermissions.Any(y =>
                    y.Permission.Code == permissionCode)));

        // The queries only run at AnyAsync, so the group query is sent only when the direct-role
        // check returns false.
        if (await identityRoleQuery.AnyAsync())
            return true;

        if (await groupQuery.AnyAsync())
            return true;

        return false;
    }


    public Task<bool> HasAgentServiceDeskRole(Guid userIdentityId) =>
            HasAgentRole(userIdentityId, UserRoleKind.AgentServiceDesk);


    public Task<bool> HasAgentManagementRole(Guid userIdentityId) =>
            HasAgentRole(userIdentityId, UserRoleKind.AgentManagement);

    public Task<bool> HasBusinessApproverRole(Guid userIdentityId) =>
            HasAgentRole(userIdentityId, UserRoleKind.BusinessApprover);

    /// <summary>
    /// Checks the role flag on direct roles first and falls back to group default roles, sending at
    /// most two queries.
    /// </summary>
    private async Task<bool> HasAgentRole(Guid userIdentityId, UserRoleKind agentRole)
    {
        // The switch selects which AnyAsync task to await; the default arm throws instead of
        // producing a task.
        var hasPermission = await (agentRole switch
        {
            UserRoleKind.AgentServiceDesk => GetEntityRepository()
                .AnyAsync(x => x.Id == userIdentityId && x.UserIdentityRole.Any(x => x.Role.IsAgentServiceDesk)),
            UserRoleKind.AgentManagement => GetEntityRepository()
                .AnyAsync(x => x.Id == userIdentityId && x.UserIdentityRole.Any(x => x.Role.IsAgentManagement)),
            UserRoleKind.BusinessApprover=> GetEntityRepository()
                .AnyAsync(x => x.Id == userIdentityId && x.UserIdentityRole.Any(x => x.Role.BusinessApprover)),
            _ => throw new ArgumentOutOfRangeException(nameof(agentRole))
        });

        if (hasPermission)
            return true;

        // Same flag chosen again, this time on the default role of any group whose members include
        // this identity's person.
        var groupQuery = agentRole switch
        {
            UserRoleKind.AgentServiceDesk => _context.UserGroup
                .Where(x => x.UserGroupMember.Any(x =>
                                x.Person.UserIdentity.Any(x => x.Id == userIdentityId)) &&
                            x.DefaultRoleId != null &&
                            x.DefaultRole.IsAgentServiceDesk),
            UserRoleKind.AgentManagement => _context.UserGroup
                .Where(x => x.UserGroupMember.Any(x =>
                                x.Person.UserIdentity.Any(x => x.Id == userIdentityId)) &&
                            x.DefaultRoleId != null &&
                            x.DefaultRole.IsAgentManagement),
            UserRoleKind.BusinessApprover => _context.UserGroup
                .Where(x => x.UserGroupMember.Any(x =>
                                x.Person.UserIdentity.Any(x => x.Id == userIdentityId)) &&
                            x.DefaultRoleId != null &&
                            x.DefaultRole.BusinessApprover),
            _ => throw new ArgumentOutOfRangeException(nameof(agentRole))
        };

        return await groupQuery.AnyAsync();
    }

    /// <summary>
    /// ExecuteUpdateAsync sends one UPDATE at once, outside SaveChanges, so entities already
    /// tracked by the context keep their old flag values.
    /// </summary>
    public async Task SetIsAgent(Guid userIdentityId, bool isAgentServiceDesk, bool isAgentManagement) =>
        await _context.UserIdentity
            .Where(x => x.Id == userIdentityId)
            .ExecuteUpdateAsync(x => x
                .SetProperty(p => p.IsAgentServiceDesk, isAgentServiceDesk)
                .SetProperty(p => p.IsAgentManagement, isAgentManagement));


    public async Task SetBusinessApprover(Guid userIdentityId, bool businessApprover) =>
        await _context.UserIdentity
            .Where(x => x.Id == userIdentityId)
            .ExecuteUpdateAsync(x => x
                    .SetProperty(p => p.BusinessApprover, businessApprover));

    /// <summary>
    /// Updates every identity of the person, not a single identity.
    /// </summary>
    public async Task SetIsAgentForPerson(Guid id, bool isAgentServiceDesk, bool isAgentManagement) =>
        await _context.UserIdentity
            .Where(x => x.PersonId == id)
            .ExecuteUpdateAsync(x => x
                .SetProperty(p => p.IsAgentServiceDesk, isAgentServiceDesk)
                .SetProperty(p => p.IsAgentManagement, isAgentManagement));

    public async Task SetBusinessApproverForPerson(Guid id, bool businessApprover) =>
        await _context.UserIdentity
            .Where(x => x.PersonId == id)
            .ExecuteUpdateAsync(x => x
                    .SetProperty(p => p.BusinessApprover, businessApprover));

    /// <summary>
    /// Clears both agent flags on every identity row, including soft-deleted ones, since there is
    /// no filter.
    /// </summary>
    public async Task ResetIsAgentForAll() =>
        await _context.UserIdentity
            .ExecuteUpdateAsync(x => x
                .SetProperty(p => p.IsAgentManagement, false)
                .SetProperty(p => p.IsAgentServiceDesk, false));

    public async Task ResetBusinessApproverForAll() =>
        await _context.UserIdentity
            .ExecuteUpdateAsync(x => x
                    .SetProperty(p => p.BusinessApprover, false));

    /// <summary>
    /// Remove both tests for and takes out the UserIdentityRole key, so the caller's With
    /// collection no longer holds it afterwards; a null With adds no include.
    /// </summary>
    private IQueryable<UserIdentityEF> ApplyWith(IQueryable<UserIdentityEF> query, DataQuery dataQuery)
    {
        if (dataQuery.With?.Remove("UserIdentityRole") is true)
        {
            query = query
                .Include(x => x.UserIdentityRole)
                .ThenInclude(x => x.Role);
        }
        return query;
    }

    /// <summary>
    /// Turns one grid filter descriptor into a predicate; an unknown member returns null.
    /// </summary>
    private static Expression<Func<UserIdentityEF, bool>>? FilterExpression(Kendo.Mvc.FilterDescriptor x)
    {
        // The value is upper-cased and a null value becomes an empty string before any comparison.
        var value = (x.Value?.ToString() ?? "").ToString().ToUpper();
        // Only text equal to "true" in any case counts as true; anything else reads as false.
        var boolValue = value == "TRUE";
        if (x.Member == "PersonFullName")
        {
            // Containment is checked both ways: "JOHN" matches "JOHN SMITH", and "JOHN SMITH JR"
            // also matches "JOHN SMITH". An empty value matches every name.
            return y => value.Contains(y.Person!.FirstName.ToUpper() + " " + y.Person!.LastName.ToUpper()) ||
                        (y.Person!.FirstName.ToUpper() + " " + y.Person!.LastName.ToUpper()).Contains(value);
        }
        else if (x.Member == "UserLoginName")
        {
            return y => y.UserLogin.Any(z => z.Username.ToUpper().Contains(value) || value.Contains(z.Username.ToUpper()));
        }
        else if (x.Member == "DomainControllerName")
        {
            // Logins with no domain controller name are skipped before comparing.
            return y => y.UserLogin.Any(z => z.DomainController!.Name != null && (z.DomainController!.Name.ToUpper().Contains(value) || value.Contains(z.DomainController!.Name.ToUpper())));
        }
        else if (x.Member == "UserRoleId")
        {
            // For the IsNotEqualTo and equality paths, new Guid throws FormatException when the
            // value is not a GUID.
            if (x.Operator == Kendo.Mvc.FilterOperator.IsNotEqualTo)
            {
                var id = new Guid(value);
                return y => !y.UserIdentityRole.Any(x => x.RoleId == id);
            }
            else if (x.Operator == Kendo.Mvc.FilterOperator.IsNull)
            {
                // IsNull means no direct roles at all and IsNotNull means at least one; the value
                // is not parsed in these cases.
                return y => !y.UserIdentityRole.Any();
            }
            else if (x.Operator == Kendo.Mvc.FilterOperator.IsNotNull)
            {
                return y => y.UserIdentityRole.Any();
            }
            // Every other operator is treated as equality on a role id.
            var roleId = new Guid(value);
            return y => y.UserIdentityRole.Any(x => x.RoleId == roleId);
        }
        else if (x.Member == "IsAgent")
        {
            // True keeps identities with either agent flag set; false keeps only those with
            // neither.
            if (boolValue)
            {
                return y => y.IsAgentServiceDesk || y.IsAgentManagement;
            }
            else
            {
                return y => !y.IsAgentServiceDesk && !y.IsAgentManagement;
            }
        }
        else
            return null;
    }

    /// <summary>
    /// Sort keys for the same members as the filter; an unknown member returns null.
    /// </summary>
    private static Expression<Func<UserIdentityEF, object>>? SortExpression(Kendo.Mvc.SortDescriptor x)
    {
        if (x.Member == "PersonFullName")
        {
            return y => y.Person!.FirstName + " " + y.Person!.LastName;
        }
        else if (x.Member == "UserLoginName")
        {
            // Sorts by the first login's username, or an empty string when the identity has no
            // login.
            return y => y.UserLogin.Any() ? y.UserLogin.FirstOrDefault()!.Username : "";
        }
        else if (x.Member == "DomainControllerName")
        {
            // Uses an empty string both when there is no login and when the first login's domain
            // controller name is null.
            return y => y.UserLogin.Any() ? y.UserLogin.FirstOrDefault()!.DomainController!.Name ?? "" : "";
        }
        else if (x.Member == "UserRoleId")
        {
            // Sorts by the name of the first direct role only; identities without roles sort as an
            // empty string.
            return y => y.UserIdentityRole.Any() ? y.UserIdentityRole.FirstOrDefault()!.Role!.Name : "";
        }
        else if (x.Member == "IsAgent")
        {
            // The boolean is returned as an object, so identities with either agent flag sort
            // apart from those with neither.
            return y => y.IsAgentServiceDesk || y.IsAgentManagement;
        }
        else
            return null;
    }
}
