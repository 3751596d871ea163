/*
 * Adds a file-import permission for user data under the management permission and grants it to the
 * admin role.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UsersManagementFileImportPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Value is read below, so the management permission must already exist. A null id makes
        // Value throw before anything is added.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToManage);

        var permissionUserFileImport = Create(PermissionCode.FullAccessToUsersDataFileImports, parentId.Value);
        await context.Permissions.AddAsync(permissionUserFileImport);
        // The commit runs before the admin-role grant, so the new permission is already saved when
        // MissingRolePermissionsService receives its code.
        await context.CommitAsync();
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
        {
            (int)PermissionCode.FullAccessToUsersDataFileImports
        });

        Permission Create(PermissionCode code, System.Guid parentGuid) =>
            new((int)code, code.ToString(), context.DralaDexId)
            {
                ParentId = parentGuid,
            };
    }
}
