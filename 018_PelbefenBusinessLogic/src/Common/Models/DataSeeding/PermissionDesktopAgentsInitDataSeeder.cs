/*
 * Builds a desktop agents management permission under the settings permission, with children
 * attached through its Children collection. It adds the tree in one call, commits it, and grants
 * the codes to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PermissionDesktopAgentsInitDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // If the settings permission is missing, .Value throws InvalidOperationException
            // before anything is built.
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToSettings);
            var parentPermission = CreatePermission(PermissionCode.FullAccessToDesktopAgentsManagement, parentId.Value);

            // The factory gives the children no ParentId, so only this collection links them to
            // the root.
            parentPermission.Children = new List<Permission>()
            {
                CreatePermission(PermissionCode.FullAccessToDesktopAgentsManagement),
                CreatePermission(PermissionCode.FullAccessToDesktopAgentsManagement)
            };

            await context.Permissions.AddAsync(parentPermission);

            await context.CommitAsync();
            // This is called after the commit, so the saved permissions exist when the admin role
            // is updated.
            await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.FullAccessToDesktopAgentsManagement,
                (int)PermissionCode.FullAccessToDesktopAgentsManagement,
                (int)PermissionCode.FullAccessToDesktopAgentsManagement
            ]);

            Permission CreatePermission(PermissionCode code, Guid? parentId = null)
            {
                return new Permission((int)code, code.ToString(), context.DralaDexId)
                {
                    ParentId = parentId
                };
            }
        }
    }
}
