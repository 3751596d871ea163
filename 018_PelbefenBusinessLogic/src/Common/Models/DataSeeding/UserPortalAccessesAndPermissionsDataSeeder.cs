/*
 * Adds a two-level permission tree for the user portal under an existing permission. The tree is
 * built in memory: an inner permission holding three child permissions goes into the Children of a
 * top permission. Only the top permission is passed to AddAsync and only it gets a ParentId. One
 * commit then saves what was added.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UserPortalAccessesAndPermissionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var parents = await context.Permissions.GetAll(1);
        // The first permission returned by GetAll(1) becomes the parent. If none comes back,
        // parent is null and reading parent.Id throws, so an existing permission is a
        // precondition.
        var parent = parents.Data.FirstOrDefault();
        var permissionPortalAccessesAndPermissions = new Permission((int)PermissionCode.FullAccessToUserPortal,
            PermissionCode.FullAccessToUserPortal.ToString(), context.DralaDexId) { ParentId = parent.Id, Children = new() };
        var permissionPortalPermissionAssign = new Permission((int)PermissionCode.FullAccessToUserPortal,
            PermissionCode.FullAccessToUserPortal.ToString(), context.DralaDexId) { Children = new() };
        permissionPortalPermissionAssign.Children.Add(new Permission((int)PermissionCode.AccessToPreviewIssueCommentTemplateList, PermissionCode.AccessToPreviewIssueCommentTemplateList.ToString(), context.DralaDexId));
        permissionPortalPermissionAssign.Children.Add(new Permission((int)PermissionCode.AccessToPreviewAccessAndPermissionList, PermissionCode.AccessToPreviewAccessAndPermissionList.ToString(), context.DralaDexId));
        permissionPortalPermissionAssign.Children.Add(new Permission((int)PermissionCode.PossibiityToRemoveIssueWorkLog, PermissionCode.PossibiityToRemoveIssueWorkLog.ToString(), context.DralaDexId));
        permissionPortalAccessesAndPermissions.Children.Add(permissionPortalPermissionAssign);

        await context.Permissions.AddAsync(permissionPortalAccessesAndPermissions);

        await context.CommitAsync();
    }
}
