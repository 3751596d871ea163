/*
 * Creates the anonymous portal user role in the context's user language and grants it two
 * permissions: full user portal access and adding issues. Permissions are loaded once up front.
 * The local function AddRole captures that list and the context, builds the role with its system
 * code, links matching permissions and queues the role. For a language other than English, Polish
 * or German no role is added, but the commit still runs.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnonymousPortalRoleDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Loaded before the language branch so AddRole can filter this list instead of
            // querying again.
            var listResult = await context.Permissions.GetAllAsync();
            List<Permission> permissions = listResult.Data;
            var userLanguage = context.UserLanguage;
            var EN = LanguageCode.EN_US;
            var PL = LanguageCode.PL_PL;
            var DE = LanguageCode.DE_DE;

            if (userLanguage == EN)
            {
                await AddRole("Role of an anonymous portal user", "A special role for the anonymous portal access option.", context.DralaDexId);
            }
            else if (userLanguage == PL)
            {
                await AddRole("Rola użytkownika anonimowego portalu", "Specjalna rola dla opcji anonimowego dostępu do portalu.", context.DralaDexId);
            }
            else if (userLanguage == DE)
            {
                await AddRole("Rolle eines anonymen Portalbenutzers", "Eine Sonderrolle für die Option des anonymen Portalzugriffs.", context.DralaDexId);
            }


            await context.CommitAsync();

            // A local function that reads permissions and context from the enclosing method.
            async Task<Role> AddRole(string translation, string description, Guid DralaDexId)
            {
                // AnonymousPortalUserDataSeeder looks this role up through GetRoleIdBySystemCode
                // with this SystemCode, so it needs this role stored first.
                Role role = new Role(translation, description, DralaDexId)
                {
                    IsAgentServiceDesk = false,
                    SystemCode = SystemTypeCode.AnonymousPortalUser_Role,
                    RolePermissions = new List<RolePermission>()
                };

                List<int> roleAnonymousCodes = [
                    (int)Pelbefen.Shared.PermissionCode.FullAccessToUserPortal,
                    (int)Pelbefen.Shared.PermissionCode.PossibilityToAddIssue
                ];
                // Each permission whose Code is one of the two listed codes yields one link. If a
                // code has no permission row, fewer links are created. Each link's DralaDexId is
                // taken from the permission, not from the role.
                List<RolePermission> rolePermissions = permissions.Where(x => roleAnonymousCodes.Contains(x.Code)).ToList().ConvertAll(x => new RolePermission()
                {
                    DralaDexId = x.DralaDexId,
                    PermissionId = x.Id,
                    RoleId = role.Id
                });

                role.RolePermissions.AddRange(rolePermissions);

                await context.Roles.AddAsync(role);
                return role;
            }
        }
    }

}
