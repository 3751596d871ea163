/*
 * Creates permission FullAccessToIssueCommentType with four child permissions for viewing, adding,
 * editing and removing comment types, under the parent returned by GetAll(16). It commits, then
 * grants all five codes to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Tworzy uprawnienie 718 z dziećmi 686–689 (IssueCommentType CRUD) jako dziecko uprawnienia 16
/// i przypisuje je do roli Admin.
/// </summary>
public class IssueCommentTypesPermissionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // This parent must already exist, since its Id is read with a null-forgiving operator.
        var parentPermission = (await context.Permissions.GetAll(16)).Data.FirstOrDefault();

        // The children get no ParentId of their own; they are attached through the Children
        // collection, so one AddAsync queues all five permissions.
        var permission718 = new Permission((int)PermissionCode.FullAccessToIssueCommentType, PermissionCode.FullAccessToIssueCommentType.ToString(), context.DralaDexId)
        {
            ParentId = parentPermission!.Id,
            Children = new()
            {
                new Permission((int)PermissionCode.AccessToPreviewIssueCommentTypeList, PermissionCode.AccessToPreviewIssueCommentTypeList.ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.PossibilityToAddIssueCommentType, PermissionCode.PossibilityToAddIssueCommentType.ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.PossibilityToEditIssueCommentType, PermissionCode.PossibilityToEditIssueCommentType.ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.PossibilityToRemoveIssueCommentType, PermissionCode.PossibilityToRemoveIssueCommentType.ToString(), context.DralaDexId)
            }
        };

        await context.Permissions.AddAsync(permission718);
        await context.CommitAsync();

        // The literal codes 718 and 686–689 have to equal the enum values used above; the grant
        // runs after the commit, so it sees the saved permissions.
        await MissingRolePermissionsService.AddForAdminRole(context, [718, 686, 687, 688, 689]);
    }
}
