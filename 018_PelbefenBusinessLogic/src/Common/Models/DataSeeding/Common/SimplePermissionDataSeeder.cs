/*
 * Serves as a base for seeders that add a fixed set of system permissions under one parent
 * permission. Each permission that is not there yet is added, the changes are committed, and the
 * whole set can then be granted to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;

public abstract class SimplePermissionDataSeeder : IDataSeeder
{
    private readonly PermissionCode? parent;
    private readonly bool addForAdminRole;
    private readonly IEnumerable<PermissionCode> permissions;

    protected SimplePermissionDataSeeder(PermissionCode? parent,
        bool addForAdminRole,
        params IEnumerable<PermissionCode> permissions)
    {
        this.parent = parent;
        this.addForAdminRole = addForAdminRole;
        this.permissions = permissions;
    }

    public virtual async Task SeedDataAsync(DAOContext context)
    {
        // Precondition: parent must be set, because reading .Value on a null nullable throws
        // InvalidOperationException.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)parent!.Value);
        foreach (var permission in permissions)
        {
            var newPermission = Permission.CreateSystem(permission, parentId, context.DralaDexId);
            // Permissions that already exist are skipped, so running the seeder again does not add
            // duplicates.
            if (!await context.Permissions.Exists(permission))
                await context.Permissions.AddAsync(newPermission);
        }

        // The admin grant runs only when the commit reports saved changes. It then receives every
        // configured code, including codes that already existed.
        if (await context.CommitAsync() != 0 && addForAdminRole)
            await MissingRolePermissionsService.AddForAdminRole(context,
                permissions.Select(p => (int)p).ToList());
    }
}
