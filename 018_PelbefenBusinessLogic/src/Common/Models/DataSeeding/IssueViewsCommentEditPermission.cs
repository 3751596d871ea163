/*
 * Adds two comment permissions for the tenant and grants them to roles.
 * PossibilityToEditIssueComment is placed under AccessToPreviewIssueComments, and
 * PossibilityToRemoveIssueComments under FullAccessToAssetManagement. After the commit, the admin
 * role gets both permissions and the issue assignee gets only the remove permission.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds required permissions for our shiny features
/// </summary>
public class IssueViewsCommentEditPermission : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // GetAll is filtered by permission code and the first match is taken. If no permission
        // with that code exists, reading .Id below throws a NullReferenceException.
        var parentInternalViewAll =
            (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewIssueComments)).Data.FirstOrDefault()!;

        var commentEditInternal =
            new Permission((int)PermissionCode.PossibilityToEditIssueComment,
                PermissionCode.PossibilityToEditIssueComment.ToString(), context.DralaDexId)
            {
                ParentId = parentInternalViewAll.Id,
            };
        
        await context.Permissions.AddAsync(commentEditInternal);

        // Despite its name, this variable holds the FullAccessToAssetManagement permission, which
        // becomes the parent of the remove permission.
        var parentCommentEdit =
            (await context.Permissions.GetAll((int)PermissionCode.FullAccessToAssetManagement)).Data.FirstOrDefault()!;

        var commentUpdate =
            new Permission((int)PermissionCode.PossibilityToRemoveIssueComments,
                PermissionCode.PossibilityToRemoveIssueComments.ToString(), context.DralaDexId)
            {
                ParentId = parentCommentEdit.Id,
            };

        await context.Permissions.AddAsync(commentUpdate);

        // Role grants run after the commit so both new permissions are already saved when the
        // grant service is called.
        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(context, new()
        {
            (int)PermissionCode.PossibilityToEditIssueComment, (int)PermissionCode.PossibilityToRemoveIssueComments
        });

        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new()
        {
            (int)PermissionCode.PossibilityToRemoveIssueComments
        });
    }
}
