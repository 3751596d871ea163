/*
 * Adds three permissions as siblings under the permission found by its code. Each is added on its
 * own, and all are saved by the one commit at the end. No Children lists are built, so each
 * record's link to its parent is its ParentId alone.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UserPortalAccessesKnBasesReservationAndroidDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The parent id is looked up once by code and reused for all three new records, so they
        // all sit under the same parent.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToUserPortal);

        var permissionPermissionsViewIPSTargetReservation = new Permission((int)PermissionCode.FullAccessToUserPortal,
            PermissionCode.FullAccessToUserPortal.ToString(), context.DralaDexId) { ParentId = parentId };
        await context.Permissions.AddAsync(permissionPermissionsViewIPSTargetReservation);

        var permissionPermissionsViewTargetWithConfig = new Permission((int)PermissionCode.PossibilityToEditReservation,
            PermissionCode.PossibilityToEditReservation.ToString(), context.DralaDexId) { ParentId = parentId };
        await context.Permissions.AddAsync(permissionPermissionsViewTargetWithConfig);

        var permissionPermissionsViewConfigWithoutTarget =
            new Permission((int)PermissionCode.FullAccessToAnnouncement, PermissionCode.FullAccessToAnnouncement.ToString(), context.DralaDexId)
            { ParentId = parentId };
        await context.Permissions.AddAsync(permissionPermissionsViewConfigWithoutTarget);

        await context.CommitAsync();
    }
}
