/*
 * Adds PossibilityToRemoveIssueComments beneath the existing FullAccessToIssues permission,
 * commits it, and then grants the new code to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PossibilityToRemoveIssueCommentsPermissionDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // If no FullAccessToIssues row exists, parentIssue is null despite the !, and reading
            // its Id on the next line throws a NullReferenceException.
            var parentIssue = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssues)).Data.FirstOrDefault()!;
            var controlPanel = new Permission((int)PermissionCode.PossibilityToRemoveIssueComments, PermissionCode.PossibilityToRemoveIssueComments.ToString(), context.DralaDexId) { ParentId = parentIssue.Id };
            await context.Permissions.AddAsync(controlPanel);
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToRemoveIssueComments]);
        }
    }
}
