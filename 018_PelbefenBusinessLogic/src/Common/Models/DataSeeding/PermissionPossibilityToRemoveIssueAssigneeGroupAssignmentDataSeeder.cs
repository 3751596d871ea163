/*
 * Adds the PossibilityToRemoveIssueAssigneeGroupAssignment permission beneath FullAccessToIssues,
 * saves it, and then grants it to the administrator role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionPossibilityToRemoveIssueAssigneeGroupAssignmentDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        const PermissionCode permissiongCode = PermissionCode.PossibilityToRemoveIssueAssigneeGroupAssignment;

        // If no permission has the FullAccessToIssues code, parentId is null and .Value throws, so
        // nothing is added or granted.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToIssues);
        await context.Permissions.AddAsync(Create(permissiongCode, parentId!.Value, context));
        await context.CommitAsync();

        // This runs after the commit, so the new permission exists when the admin role is granted
        // it.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>() { (int)permissiongCode });
    }

    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        // The permission takes its code's enum name as its name and the context's DralaDexId.
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
