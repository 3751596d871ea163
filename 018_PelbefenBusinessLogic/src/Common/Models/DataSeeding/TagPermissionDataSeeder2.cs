/*
 * Adds a FullAccessToTags permission, with no children, under the first permission returned by
 * GetAll(193). It commits and then grants that single code to the admin role. If GetAll(193)
 * returns nothing, reading template.Id throws before anything is added.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class TagPermissionDataSeeder2 : IDataSeeder
{
    // Parent permission
    public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
    {
        Permission template = (await context.Permissions.GetAll(193))
            .Data.FirstOrDefault();

        var tagPermission = new Permission((int)PermissionCode.FullAccessToTags,
            nameof(PermissionCode.FullAccessToTags), context.DralaDexId, null)
        {
            ParentId = template.Id,
        };

        await context.Permissions.AddAsync(tagPermission);

        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(context,
        [
            (int)PermissionCode.FullAccessToTags
        ]);
    }
}
