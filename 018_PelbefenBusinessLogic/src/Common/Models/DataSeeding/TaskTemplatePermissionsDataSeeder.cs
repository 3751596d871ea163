/*
 * Adds a set of task-template permissions and one further permission under two existing parent
 * permissions, commits them, and then grants permission codes to roles through
 * MissingRolePermissionsService. Each parent is found by passing a number (16 or 106) to
 * Permissions.GetAll and taking the first result. Both adds are committed before either grant call
 * runs.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

public class TaskTemplatePermissionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Permission 444 - TaskTemplatesView
        var permissionModule444 = (await context.Permissions.GetAll(16)).Data.FirstOrDefault();

        // If the lookup for parent 16 finds nothing, FirstOrDefault yields null and reading its Id
        // throws, so the seeder stops before anything is added. The five children are attached
        // through Children, so one AddAsync call submits the whole tree.
        var permission444 = new Permission((int)PermissionCode.AccessToTaskTemplateDetails, PermissionCode.AccessToTaskTemplateDetails.ToString(), context.DralaDexId)
        {
            ParentId = permissionModule444.Id,
            Children = new List<Permission>()
            {
                new Permission((int)PermissionCode.AccessToTaskTemplateDetails, PermissionCode.AccessToTaskTemplateDetails.ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.PossibilityToAddTaskTemplate, PermissionCode.PossibilityToAddTaskTemplate.ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.PossibilityToEditTaskTemplate, PermissionCode.PossibilityToEditTaskTemplate.ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.PossibilityToRemoveTaskTemplate, PermissionCode.PossibilityToRemoveTaskTemplate.ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.AccessToPreviewTaskTemplateList, PermissionCode.AccessToPreviewTaskTemplateList.ToString(), context.DralaDexId)
            }
        };
        await context.Permissions.AddAsync(permission444);

        // Permission 450 - IssueCheckListItemDetailsAction
        var permissionIssueCiCheckListItemDetailModule106 = (await context.Permissions.GetAll(106)).Data.FirstOrDefault();

        // The parent from lookup 106 is handled the same way: if it is absent, the exception comes
        // before this add and after the first one.
        var issueCheckListItemDetailsActionPermission450 = new Permission((int)PermissionCode.AccessToPreviewIssueRelatedConfigurationItemList, PermissionCode.AccessToPreviewIssueRelatedConfigurationItemList.ToString(), context.DralaDexId)
        {
            ParentId = permissionIssueCiCheckListItemDetailModule106.Id
        };
        await context.Permissions.AddAsync(issueCheckListItemDetailsActionPermission450);

        await context.CommitAsync();

        // The grants use the literal codes 444 to 450 rather than the enum. They line up with the
        // records added above only while those PermissionCode values match these numbers.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>()
        {
            444, 445, 446, 447, 448, 449, 450
        });
        // Only code 450 is granted to the issue assignee role.
        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new List<int>() 
        { 
            450
        });
    }
}
