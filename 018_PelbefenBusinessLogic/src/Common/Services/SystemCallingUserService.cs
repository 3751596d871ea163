/*
 * Stands in as the caller for system work: it has empty or null ids and is treated as a system
 * caller that passes every permission and role check.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Services
{
    public class SystemCallingUserService : ICallingUserService
    {
        public Guid UserId => Guid.Empty;

        public Guid? IdentityId => null;

        public Guid LoginId => Guid.Empty;

        public string RedmineUserId => string.Empty;

        public LanguageCode UserLanguage => LanguageCode.EN_US;

        public Guid? AgentId => null;

        public Guid? DralaDexId => null;

        /// <summary>
        /// A new Guid is created on each read, as in the impersonation service.
        /// </summary>
        public string SessionId => Guid.NewGuid().ToString();

        public Task<Guid?> GetAgentIdAsync(DAOContext context)
        {
            return Task.FromResult(this.AgentId);
        }

        /// <summary>
        /// Every permission code and every role name is granted, whatever value is passed.
        /// </summary>
        public async Task<bool> UserHasPermissionAsync(int permissionCode, DAOContext context) => true;

        public bool UserHasRole(string roleName) => true;

        public bool UserIsAgent() => false;

        public bool UserIsSystem() => true;
    }
}
