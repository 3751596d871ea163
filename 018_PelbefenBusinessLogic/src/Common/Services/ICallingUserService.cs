using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Services
{
    public interface ICallingUserService
    {
        string SessionId { get; }
        Guid UserId { get; }
        Guid? IdentityId { get; }
        Guid LoginId { get; }
        string RedmineUserId { get; }
        Guid? AgentId { get; }
        LanguageCode UserLanguage { get; }
        /// <summary>
        /// Default member returns null, so any implementer that does not override it reports no
        /// DralaDexId.
        /// </summary>
        Guid? DralaDexId => null;

        // Authorization
        bool UserHasRole(string roleName);
        Task<bool> UserHasPermissionAsync(int permissionCode, DAOContext context);
        bool UserIsAgent();
        bool UserIsSystem();
        Task<Guid?> GetAgentIdAsync(DAOContext context);
    }
}
