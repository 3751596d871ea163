/*
 * Adds the PossibilityToRemoveIssueObserverGroupAssignment permission beneath FullAccessToIssues
 * through Permission.CreateSystem, and grants it to the administrator role only when the commit
 * reports a positive count.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionPossibilityToRemoveIssueObserverGroupAssignmentDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        const PermissionCode permissiongCode = PermissionCode.PossibilityToRemoveIssueObserverGroupAssignment;

        // A missing FullAccessToIssues permission leaves parentId null, and .Value throws.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToIssues);
        await context.Permissions.AddAsync(Permission.CreateSystem(permissiongCode, parentId!.Value, context.DralaDexId));
        var commitCount = await context.CommitAsync();

        // When CommitAsync returns zero or less, the admin-role grant is skipped.
        if (commitCount > 0)
        {
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>() { (int)permissiongCode });
        }
    }
}
