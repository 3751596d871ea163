/*
 * Adds a work log type permission tree under an existing permission and grants it to the admin
 * role. The first permission returned for code FullAccessToIssueWorkLog becomes the parent. Under
 * it goes a FullAccessToWorkLogTypes node with four children for preview, remove, add and edit.
 * After saving, all five codes are passed to MissingRolePermissionsService.AddForAdminRole.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class WorkLogTypeListPermissionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var collection = await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssueWorkLog);
            // The parent must exist, because its Id is read directly when the new permission is
            // built.
            var horizonPermissionCategory = collection.Data.FirstOrDefault();

            //Worklogs
            var worklogPermission = new Permission((int)PermissionCode.FullAccessToWorkLogTypes, PermissionCode.FullAccessToWorkLogTypes.ToString(), context.DralaDexId, null)
            {
                ParentId = horizonPermissionCategory.Id,
                Children = new List<Permission>
                {
                    new Permission((int)PermissionCode.AccessToPreviewIssueWorklogTypeList, PermissionCode.AccessToPreviewIssueWorklogTypeList.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.PossibilityToRemoveIssueWorklogType, PermissionCode.PossibilityToRemoveIssueWorklogType.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.PossibilityToAddIssueWorklogType, PermissionCode.PossibilityToAddIssueWorklogType.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.PossibilityToEditIssueWorklogType, PermissionCode.PossibilityToEditIssueWorklogType.ToString(), context.DralaDexId, null)
                }
            };

            await context.Permissions.AddAsync(worklogPermission);
            // Commit runs before the role assignment, so the new permissions are saved by the time
            // AddForAdminRole receives their codes.
            await context.CommitAsync();

            // Parent code first, then the four child codes: five codes in all.
            var worklogPermissions = new List<int> { worklogPermission.Code }
                .Concat(worklogPermission.Children.Select(x => x.Code))
                .ToList();

            await MissingRolePermissionsService.AddForAdminRole(context, worklogPermissions);
        }
    }
}
