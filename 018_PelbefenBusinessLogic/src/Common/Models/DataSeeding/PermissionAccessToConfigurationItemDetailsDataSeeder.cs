/*
 * Adds the configuration item details permission under the full CMDB permission, commits it, then
 * grants its code to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PermissionAccessToConfigurationItemDetailsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // GetPermissionIdByCode returns a nullable id. If the CMDB parent is missing, .Value
            // below throws InvalidOperationException before anything is added.
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToCMDB);

            await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToConfigurationItemDetails, parentId.Value));
            await context.CommitAsync();
            // This runs only after the commit, so the permission is saved before the admin role is
            // updated.
            await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.AccessToConfigurationItemDetails
            ]);

            // Takes a non-nullable parent id, so the permission always gets a parent. Its name is
            // the enum member's name.
            Domain.Entities.Permissions.Permission CreatePermission(PermissionCode code, Guid parentId)
            {
                return new Domain.Entities.Permissions.Permission((int)code, code.ToString(), context.DralaDexId)
                {
                    ParentId = parentId
                };
            }
        }
    }
}
