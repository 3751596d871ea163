/*
 * Adds a permission to fill in an issue questionnaire under the FullAccessToIssues parent
 * permission. It commits, then grants the permission to both the admin role and the issue assignee
 * person through MissingRolePermissionsService.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueQuestionnairePermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var parentPermissionResult = await context.Permissions.GetAll((int)Pelbefen.Shared.PermissionCode.FullAccessToIssues);
            // The parent permission must exist, because its Id is read below with no null check.
            var parentPermission = parentPermissionResult.Data.FirstOrDefault();

            var permission = new Permission((int)PermissionCode.PossibilityToFillQuestionnaire, PermissionCode.PossibilityToFillQuestionnaire.ToString(), context.DralaDexId)
            {
                ParentId = parentPermission.Id
            };
            await context.Permissions.AddAsync(permission);
            // Commits before the role grants, so the permission is stored when they run.
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToFillQuestionnaire]);
            await MissingRolePermissionsService.AddForIssueAsigneePerson(context, [(int)PermissionCode.PossibilityToFillQuestionnaire]);
        }
    }
}
