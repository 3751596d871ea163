/*
 * Adds the permission for unconfirming an issue under the parent found by GetAll(106), commits it,
 * and then grants code 854 to the admin role.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

public class UnconfirmIssuePermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Parent permission 106
        var parentPermission106 = (await context.Permissions.GetAll(106)).Data.FirstOrDefault();

        // If the parent lookup returns nothing, reading Id throws, so nothing is added or granted.
        var issueUnconfirmActionPermission854 = new Permission((int)PermissionCode.PossibilityToUnconfirmIssue, PermissionCode.PossibilityToUnconfirmIssue.ToString(), context.DralaDexId)
        {
            ParentId = parentPermission106.Id
        };
        await context.Permissions.AddAsync(issueUnconfirmActionPermission854);

        // The commit comes before the grant, so the grant runs after the new permission is saved.
        await context.CommitAsync();

        // 854 must equal the value of PermissionCode.PossibilityToUnconfirmIssue.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>()
        {
            854
        });
    }
}
