/*
 * Adds the permission for removing an issue approval as a child of the full-access-to-issues
 * permission, commits it, and then grants it to the admin role. The commit runs before
 * AddForAdminRole, which receives only the permission's integer code.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RemoveIssueApprovalPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var parentWrapper = await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssues);
            // The first permission returned for that code becomes the parent.
            var parent = parentWrapper.Data.FirstOrDefault();
            var issueApprovalPermission = new Permission((int)PermissionCode.PossibilityToRemoveIssueApproval,
                PermissionCode.PossibilityToRemoveIssueApproval.ToString(),
                context.DralaDexId,
                null)
            {
                ParentId = parent.Id
            };
            await context.Permissions.AddAsync(issueApprovalPermission);
            await context.CommitAsync();
            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToRemoveIssueApproval]);
        }
    }
}
