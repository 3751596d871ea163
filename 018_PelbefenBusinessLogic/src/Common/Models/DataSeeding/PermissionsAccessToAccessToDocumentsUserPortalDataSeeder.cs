/*
 * Looks up the id of the FullAccessToUserPortal permission, adds a permission with that same code
 * whose ParentId is that id, and commits, with no role grant.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionsAccessToAccessToDocumentsUserPortalDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        const PermissionCode permissiongCode = PermissionCode.FullAccessToUserPortal;

        // If no permission has this code yet, parentId is null and .Value on the next line throws
        // before anything is added.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToUserPortal);
        await context.Permissions.AddAsync(Create(permissiongCode, parentId!.Value, context));
        // Nothing here grants the new row to any role.
        await context.CommitAsync();
    }

    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
