/*
 * Creates the system permission for disabling configuration item relations, placed under the group
 * found through the full-access-to-configuration-items permission code, then grants it to the
 * admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DisableCIRelationPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // If no permission matches that code, the lookup yields null and the new permission is
        // created with a null group id.
        Guid? permissionGroupIdForAddon = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToConfigurationItems);
        Permission permission = Permission.CreateSystem(PermissionCode.PossibilityToDisableCIRelation, permissionGroupIdForAddon, context.DralaDexId);
        await context.Permissions.AddAsync(permission);
        // This commit comes before the admin role grant, so the new permission is saved before
        // AddForAdminRole runs with its code.
        await context.CommitAsync();
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { permission.Code });
    }
}
