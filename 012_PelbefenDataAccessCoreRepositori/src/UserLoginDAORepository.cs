/*
 * Reads and updates user login rows through an Entity Framework context, mapping entities to
 * domain objects and grid or list DTOs with AutoMapper. Many lookups hide soft-deleted logins by
 * requiring RemovedDate to be empty. They compare usernames, emails and external keys without
 * regard to case by upper-casing both sides, then pass the filtered query to the inherited
 * GetAllAsync with a DataQuery. Four methods count a login as a person's only when every identity
 * link points at that person. EditAsync and the Google Workspace sync change tracked entities and
 * leave saving to the caller, while SetLastLogin and the disabled markers write straight to the
 * database with bulk updates.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Core.UserLogin.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for user logins that pairs the UserLogin domain type with the UserLoginEF entity
    /// and adds login-specific lookups and updates to the inherited CRUD operations.
    /// </summary>
    public class UserLoginDAORepository : CRUDDAORepository<UserLogin, UserLoginEF>
    {
        public UserLoginDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        { }

        /// <summary>
        /// Supplies the login set that EditAsync and several queries here start from.
        /// </summary>
        protected override DbSet<UserLoginEF> GetEntityRepository()
        {
            return _context.UserLogin;
        }

        public override async Task<DataAccessResult<UserLogin>> GetAllAsync(DataQuery dataQuery)
        {
            // Overrides the unfiltered listing so that logins with a RemovedDate, which are
            // soft-deleted, never appear.
            var query = _context.UserLogin.Where(x => !x.RemovedDate.HasValue);

            return await GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<UserLogin>> GetAllByUsernameWithDefaultIdentityAndDomainController(string username, DataQuery dataQuery)
        {
            // Eager-loads the default identity and the domain controller so callers can read both
            // from each result without further queries.
            var query = _context.UserLogin.Include(ul => ul.DefaultUserIdentity).Include(c => c.DomainController)
                .Where(ul => !ul.RemovedDate.HasValue && (ul.Username + "").ToUpper() == (username + "").ToUpper());

            return await GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Returns a list of user logins by email. Will exclude logins that are marked as removed.
        /// </summary>
        /// <param name="mail">The email</param>
        /// <param name="dataQuery">A data query</param>
        /// <returns>A list of user logins</returns>
        public async Task<DataAccessResult<UserLogin>> GetAllByMailAsync(string mail, DataQuery dataQuery)
        {
            var query = _context.UserLogin.Where(x => !x.RemovedDate.HasValue && (x.EmailAddress + "").ToUpper() == (mail + "").ToUpper());

            return await GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Returns a list of user logins by email. Will exclude logins that are marked as removed.
        /// </summary>
        /// <param name="mail">The email</param>
        /// <param name="personId">The person id</param>
        /// <param name="dataQuery">A data query</param>
        /// <returns>A list of user logins</returns>
        public async Task<DataAccessResult<UserLogin>> GetAllByMailAndPersonIdAsync(string mail, Guid personId, DataQuery dataQuery)
        {
            // The person is matched only through the default identity, so a login linked to the
            // person through another identity is not returned.
            var query = _context.UserLogin.Where(x => !x.RemovedDate.HasValue && (x.EmailAddress + "").ToUpper() == (mail + "").ToUpper()
                && x.DefaultUserIdentity.PersonId == personId);

            return await GetAllAsync(query, dataQuery);
        }

        public async Task<string> GetFirstPersonLogin(Guid personId)
        {
            // All() is also true for a login with no identity links, so at least one link is
            // required as well.
            return await _context.UserLogin
                .Where(e => !e.RemovedDate.HasValue && e.UserIdentityLogin.Any() && e.UserIdentityLogin.All(x => x.UserIdentity.PersonId == personId))
                .Select(x => x.Username).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Syncs disabled flags for one organization's Google Workspace data: syncedUserIds holds
        /// the external keys still present and syncedEmails the addresses still present; anything
        /// not found is disabled and anything found is enabled again. The changes stay on tracked
        /// entities until the caller saves.
        /// </summary>
        public async Task UpdateGoogleWorkspaceAccountStatusAsync(
            Guid organizationId,
            HashSet<string> syncedUserIds,
            HashSet<string> syncedEmails)
        {
            // Only people with a non-empty external key, membership in the organization and at
            // least one live Google Workspace login are considered, so people without such a login
            // keep their current state.
            var personsToUpdate = await _context.Person
                .Where(p => !p.RemovedDate.HasValue &&
                            p.ExternalKey != null &&
                            p.ExternalKey != "" &&
                            p.OrganizationPerson.Any(o => o.OrganizationId == organizationId) &&
                            p.UserIdentity.Any(i => i.UserLogin.Any(l =>
                                !l.RemovedDate.HasValue &&
                                l.ProviderName == "GoogleWorkspace")))
                .ToListAsync();

            foreach (var person in personsToUpdate)
            {
                person.Disabled = !syncedUserIds.Contains(person.ExternalKey);
                // A person who stays disabled keeps the original DisabledDate instead of a new
                // timestamp, and re-enabling clears it. Example: a key missing on two runs keeps
                // the first run's time; if it then reappears, Disabled becomes false and
                // DisabledDate null.
                person.DisabledDate = person.Disabled ? person.DisabledDate ?? DateTime.UtcNow : null;
            }

            var loginsToUpdate = await _context.UserLogin
                .Where(l => !l.RemovedDate.HasValue &&
                            l.ProviderName == "GoogleWorkspace" &&
                            l.DefaultUserIdentity.Person.OrganizationPerson
                                .Any(o => o.OrganizationId == organizationId))
                .ToListAsync();

            foreach (var login in loginsToUpdate)
            {
                // Login status follows the email set, not the external key set, so a person and
                // their login can end up with different states. Whether the match ignores case
                // depends on the comparer the caller built the HashSet with.
                login.Disabled = !syncedEmails.Contains(login.EmailAddress);
            }
        }

        /// <summary>
        /// Same rule as above: logins without identity links are excluded.
        /// </summary>
        public Task<DataAccessResult<UserLogin>> GetAllForPersonAsync(Guid personId, DataQuery dataQuery)
        {
            // GetEntityRepository returns the same login set as _context.UserLogin, so this filter
            // behaves like the other every-link-to-person queries.
            var query = GetEntityRepository().Where(e =>
                !e.RemovedDate.HasValue && e.UserIdentityLogin.Any() && e.UserIdentityLogin.All(x => x.UserIdentity.PersonId == personId));
            return GetAllAsync(query, dataQuery);
        }

        public async Task<string> GetUserNameById(Guid id)
        {
            // Removed logins are not excluded here, so a soft-deleted login's username is still
            // returned.
            return await _context.UserLogin
                .Where(x =>
                    x.Id == id)
                .Select(x => x.Username).FirstOrDefaultAsync();
        }

        public async Task<Guid?> GetDefaultUserIdentityId(Guid id)
        {
            // Returns null both when no login has this id and when the login has no default
            // identity; callers cannot tell these apart.
            return await _context.UserLogin
                .Where(x =>
                    x.Id == id)
                .Select(x => x.DefaultUserIdentityId).FirstOrDefaultAsync();
        }

        public async Task<bool> UserLoginChangeDisabled(Guid id, bool disabled)
        {
            // True only when the login exists and its current Disabled value differs from the one
            // requested, so a missing id or an unchanged value gives false.
            return await _context.UserLogin.Where(x => x.Id == id && x.Disabled != disabled).AnyAsync();
        }

        /// <summary>
        /// Removes identity links that are no longer in dao.UserIdentity, then maps the DTO onto
        /// the tracked entity, which links it to the identities given. An empty or null
        /// UserIdentity keeps all existing links. Nothing is saved here.
        /// </summary>
        public override async Task EditAsync(UserLogin dao)
        {
            //Find original
            UserLoginEF found = await this.GetEntityRepository().FindAsync(dao.Id);

            //Move userLoginIdentities
            if (dao.UserIdentity != null && dao.UserIdentity.Count() > 0)
            {
                // The links are loaded into a list first, so removals do not run while the
                // database query is still being read.
                foreach (UserIdentityLoginEF userIdentityLogin in _context.UserIdentityLogin.Where(e => e.UserLoginId == dao.Id).ToList())
                {
                    // Example: the DTO lists identities A and B while the stored links point to A
                    // and C; only the link to C is removed, and mapping then handles B.
                    if (dao.UserIdentity.FirstOrDefault(e => e.Id == userIdentityLogin.UserIdentityId) == null)
                    {
                        _context.UserIdentityLogin.Remove(userIdentityLogin);
                    }
                }
            }

            //Mapping
            mapper.Map(dao, found);
        }

        /// <summary>
        /// Matches the directory object id exactly and does not exclude removed logins; a fresh
        /// DataQuery is used, so no paging or filters from the caller apply.
        /// </summary>
        public Task<DataAccessResult<UserLogin>> GetByDomainObjectIdAsync(string domainLoginId)
        {
            var query = _context.UserLogin.Where(c => c.DirectoryServiceObjectId == domainLoginId);

            return GetAllAsync(query, new DataQuery());
        }

        public Task<Guid> GetLoginIdByExternalKey(string externalKey)
        {
            // Unlike GetUserLoginsByExternalKey, this compare is exact and case-sensitive in the
            // query, and only the first matching id is returned.
            return _context.UserLogin.Where(x => x.ExternalKey == externalKey).Select(x => x.Id).FirstOrDefaultAsync();
        }

        public async Task<List<UserLogin>> GetUserLoginsByUsername(string userName)
        {
            var findBy = _context.UserLogin
                .Where(x =>
                    (x.Username + "").ToUpper() == (userName + "").ToUpper());

            // Removed logins are included, unlike in ExistsLogin, and only the Data list of the
            // result is returned.
            return (await GetAllAsync(findBy, new())).Data;
        }

        public async Task<List<UserLogin>> GetUserLoginsByPersonIdAsNoTracking(Guid personId)
        {
            // With AsNoTracking, changes made to the returned objects are not tracked by the
            // context and are not saved by it.
            var findBy = await GetEntityRepository()
                 .AsNoTracking()
                 .Where(e => !e.RemovedDate.HasValue && e.UserIdentityLogin.Any() && e.UserIdentityLogin.All(x => x.UserIdentity.PersonId == personId))
                 .ToListAsync();

            return mapper.Map<List<UserLogin>>(findBy);
        }

        public async Task<List<UserLogin>> GetUserLoginsByExternalKey(string externalKey)
        {
            var findBy = _context.UserLogin
                .Where(x =>
                    (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());

            return (await GetAllAsync(findBy, new())).Data;
        }

        public Task<bool> ExistsLogin(string userName)
        {
            return _context.UserLogin
                .AnyAsync(x =>
                    !x.RemovedDate.HasValue && (x.Username + "").ToUpper() == (userName + "").ToUpper());
        }

        public Task<bool> ExistsActiveLogin(string userName)
        {
            return _context.UserLogin
                .AnyAsync(x =>
                    !x.RemovedDate.HasValue && !x.Disabled && (x.Username + "").ToUpper() == (userName + "").ToUpper());
        }

        public async Task<List<string>> GetAllPersonLoginsWithDomain(Guid personId)
        {
            // Domain logins are prefixed with the controller name and a backslash. Example:
            // username "jdoe" on controller "CORP" yields "CORP\jdoe", and a login without a
            // controller yields "jdoe".
            var findBy = await GetEntityRepository()
                 .Where(e => !e.RemovedDate.HasValue && e.UserIdentityLogin.Any() && e.UserIdentityLogin.All(x => x.UserIdentity.PersonId == personId))
                 .Select(x => x.DomainControllerId.HasValue ? x.DomainController.Name + "\\" + x.Username : x.Username).ToListAsync();
            return findBy;
        }

        public async Task<Dictionary<string, Guid>> GetUsernamePersonIdDictionary()
        {
            // Only logins with at least one identity link are read, and each contributes the
            // person of one of its links.
            var list = await _context.UserLogin.Where(x => x.UserIdentityLogin.Any()).Select(x => new { x.Username, x.UserIdentityLogin.FirstOrDefault().UserIdentity.PersonId }).ToListAsync();
            // Usernames that differ only in case form one group, and the first entry's person
            // wins. Example: "Admin" and "admin" produce one key "admin". The dictionary's
            // comparer also makes lookups ignore case.
            return list.GroupBy(x => x.Username, StringComparer.OrdinalIgnoreCase).ToDictionary(x => x.Key.ToLower(), x => x.First().PersonId, StringComparer.OrdinalIgnoreCase);
        }

        public async Task<bool> CheckLoginByExternalKey(string externalKey)
        {
            return await GetEntityRepository().AnyAsync(x => x.ExternalKey == externalKey);
        }

        public async Task SetLastLogin(string userName, DateTime? value)
        {
            // A name containing '@' is treated as an email and matched on EmailAddress; otherwise
            // it is matched on Username.
            if (userName.Contains('@'))
            {
                // ExecuteUpdateAsync runs one UPDATE in the database and bypasses the change
                // tracker, so every matching row, removed ones included, is changed without
                // calling SaveChanges.
                await _context.UserLogin
                    .Where(x => x.EmailAddress.ToUpper() == userName.ToUpper()).ExecuteUpdateAsync(x => x.SetProperty(p => p.LastLoginDate, value));
            }
            else
            {
                await _context.UserLogin
                    .Where(x => x.Username.ToUpper() == userName.ToUpper()).ExecuteUpdateAsync(x => x.SetProperty(p => p.LastLoginDate, value));
            }
        }

        /// <summary>
        /// Same as the overload above, but limited to logins under the given domain controller, so
        /// a login without a controller is never updated.
        /// </summary>
        public async Task SetLastLogin(string userName, Guid domainId, DateTime? value)
        {
            if (userName.Contains('@'))
            {
                await _context.UserLogin
                    .Where(x => x.EmailAddress.ToUpper() == userName.ToUpper() && x.DomainControllerId == domainId).ExecuteUpdateAsync(x => x.SetProperty(p => p.LastLoginDate, value));
            }
            else
            {
                await _context.UserLogin
                    .Where(x => x.Username.ToUpper() == userName.ToUpper() && x.DomainControllerId == domainId).ExecuteUpdateAsync(x => x.SetProperty(p => p.LastLoginDate, value));
            }
        }

        public async Task MarkAsDisabledByDirectoryServiceObjectId(string objectId)
        {
            // Bulk update straight in the database; all logins with this directory object id are
            // disabled, and nothing needs saving afterwards.
            await _context.UserLogin
                .Where(x => x.DirectoryServiceObjectId == objectId).ExecuteUpdateAsync(x => x.SetProperty(p => p.Disabled, true));
        }

        public async Task UnMarkDisabledByDirectoryServiceObjectId(string objectId)
        {
            // Counterpart of the method above, re-enabling every login with this object id in one
            // database update.
            await _context.UserLogin
                .Where(x => x.DirectoryServiceObjectId == objectId).ExecuteUpdateAsync(x => x.SetProperty(p => p.Disabled, false));
        }

        public async Task<DataAccessResult<UserLoginGridInlineDto>> GetAllForGrid(DataQuery request)
        {
            var query = _context.UserLogin;

            // The agent and roles columns are read from the login's default identity, as the rows
            // show them.
            var builder = new DataFilterBuilder<UserLoginEF>()
                .AddUserLoginFiltersAndSorts(_context)
                .AddFilterProvider(x => x.Member switch
                {
                    nameof(UserLoginGridInlineDto.IsAgent) => BuildBoolFilter(x, y => y.DefaultUserIdentityId != null && y.DefaultUserIdentity.IsAgentServiceDesk),
                    nameof(UserLoginGridInlineDto.Roles) => BuildStringsFilter(x, y => y.DefaultUserIdentity.UserIdentityRole.Select(r => r.Role.Name)),
                    _ => null
                })
                .AddSortProvider(x => x.Member switch
                {
                    nameof(UserLoginGridInlineDto.IsAgent) => y => y.DefaultUserIdentityId != null && y.DefaultUserIdentity.IsAgentServiceDesk,
                    nameof(UserLoginGridInlineDto.Roles) => FirstString(y => y.DefaultUserIdentity.UserIdentityRole.Select(r => r.Role.Name)),
                    _ => null
                });

            builder.BuildAndApply(request.DataSourceRequest);

            var dataQuery = query.ApplyDataQuery(request);

            // The projection builds DTO rows in the query itself. Roles are joined with ", ", so
            // roles Admin and Agent give "Admin, Agent", and a login without a default identity
            // gets null Roles and IsAgent false.
            var result = new DataAccessResult<UserLoginGridInlineDto>(
                await dataQuery.Select(x => new UserLoginGridInlineDto
                {
                    Id = x.Id,
                    ProviderName = x.ProviderName,
                    Username = x.Username,
                    EmailAddress = x.EmailAddress,
                    DomainControllerName = x.DomainControllerId != null ? x.DomainController.Name : null,
                    Disabled = x.Disabled,
                    LastLoginDate = x.LastLoginDate,
                    IsAgent = x.DefaultUserIdentityId != null ? x.DefaultUserIdentity.IsAgentServiceDesk : false,
                    Roles = x.DefaultUserIdentityId != null ? string.Join(", ", x.DefaultUserIdentity.UserIdentityRole.Select(x => x.Role.Name)) : null
                }).ToListAsync());

            // The total is counted from the base query with the same sorts, filters and includes,
            // not from the projected rows of dataQuery.
            result.SetTotalCount(
                await query
                    .ApplySorts(request.DataSourceRequest?.Sorts)
                    .ApplyFilter(request.DataSourceRequest?.Filters)
                    .ApplyIncludes(request.With)
                    .CountAsync());

            return result;
        }

        public async Task<DataAccessResult<UserLoginListInlineDto>> GetAllForList(DataQuery request)
        {
            IQueryable<UserLoginEF> query = _context.UserLogin;

            var builder = new DataFilterBuilder<UserLoginEF>()
                .AddUserLoginFiltersAndSorts(_context);

            builder.BuildAndApply(request.DataSourceRequest);

            // The PersonId filter applies only when the request is the list query type; other
            // DataQuery types list all logins.
            if (request is GetUserLoginListInlineListQuery query2)
            {
                if (query2.PersonId != null)
                {
                    // Any is used here, so a login with a link to this person appears even if it
                    // also links to other people, unlike the every-link rule elsewhere.
                    query = query
                        .Where(x => x.UserIdentityLogin.Any(l => l.UserIdentity.PersonId == query2.PersonId));
                }
            }

            var dataQuery = query.ApplyDataQuery(request);

            var result = new DataAccessResult<UserLoginListInlineDto>(
                await dataQuery.Select(x => new UserLoginListInlineDto
                {
                    Id = x.Id,
                    Username = x.Username,
                }).ToListAsync());

            // The PersonId filter is applied to this count as well, so the total matches the
            // filtered rows.
            result.SetTotalCount(
                await query
                    .ApplySorts(request.DataSourceRequest?.Sorts)
                    .ApplyFilter(request.DataSourceRequest?.Filters)
                    .ApplyIncludes(request.With)
                    .CountAsync());

            return result;
        }
    }
}
