/*
 * Supplies caller information for a given login and identity so that code runs as that user. Ids
 * and permissions come from the identity and login, and the language and agent values are fixed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Services
{
    public class ImpersonationCallingUserService : ICallingUserService
    {
        readonly UserLogin login;
        readonly UserIdentity identity;

        public ImpersonationCallingUserService(UserLogin login, UserIdentity identity)
        {
            this.login = login;
            this.identity = identity;
        }

        /// <summary>
        /// Reads the id of the identity's Person, so identity.Person must be loaded or this throws.
        /// </summary>
        public Guid UserId => this.identity.Person.Id;

        public Guid? IdentityId => this.identity.Id;

        public Guid LoginId => this.login.Id;

        public string RedmineUserId => string.Empty;

        public LanguageCode UserLanguage => LanguageCode.EN_US;
        public Guid? AgentId => null;

        public Guid? DralaDexId => this.login.DralaDexId;

        /// <summary>
        /// Each read creates a new Guid, so two reads never return the same session id.
        /// </summary>
        public string SessionId => Guid.NewGuid().ToString();

        public Task<Guid?> GetAgentIdAsync(DAOContext context)
        {
            return Task.FromResult(this.AgentId);
        }

        /// <summary>
        /// Checks the identity's combined permissions in memory. The context argument is not used.
        /// </summary>
        public async Task<bool> UserHasPermissionAsync(int permissionCode, DAOContext context) => this.identity.GetAllPermissions().Any(p => p.Code == permissionCode);

        /// <summary>
        /// roleName is compared against each role's Id in string form, not against a role name.
        /// </summary>
        public bool UserHasRole(string roleName) => this.identity.GetAllRoles().Any(r => r.Id.ToString() == roleName);

        public bool UserIsAgent() => this.identity.GetAllRoles().Any(x => x.IsAgentServiceDesk);

        public bool UserIsSystem() => false;
    }
}
