/*
 * Adds a FullAccessToReservations permission under the first permission returned by GetAll(16). It
 * has two children: removing tags and editing reservations. After a commit, the admin role is
 * granted all three codes. If GetAll(16) returns nothing, reading template.Id throws before
 * anything is added.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class TagAndReservationsPermissionDataSeeder : IDataSeeder
{
    public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
    {
        // Parent permission
        Permission template = (await context.Permissions.GetAll(16))
            .Data.FirstOrDefault();

        // The two child permissions are built inline in Children, so one AddAsync call adds them
        // together with the parent.
        var rulesPermission = new Permission((int)PermissionCode.FullAccessToReservations,
            nameof(PermissionCode.FullAccessToReservations), context.DralaDexId, null)
        {
            ParentId = template.Id,
            Children =
            [
                new Permission((int)PermissionCode.PossibilityToRemoveTag, nameof(PermissionCode.PossibilityToRemoveTag),
                    context.DralaDexId, null),
                new Permission((int)PermissionCode.PossibilityToEditReservation,
                    nameof(PermissionCode.PossibilityToEditReservation), context.DralaDexId, null),
            ]
        };

        await context.Permissions.AddAsync(rulesPermission);

        await context.CommitAsync();

        // The granted codes match the three permissions created above. This runs only after the
        // commit.
        await MissingRolePermissionsService.AddForAdminRole(context,
        [
            (int)PermissionCode.FullAccessToReservations,
            (int)PermissionCode.PossibilityToRemoveTag,
            (int)PermissionCode.PossibilityToEditReservation
        ]);
    }
}
