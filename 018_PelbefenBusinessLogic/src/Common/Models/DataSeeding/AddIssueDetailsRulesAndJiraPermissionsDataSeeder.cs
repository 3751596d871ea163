/*
 * Registers two issue-detail permissions under a parent permission when they are missing, saves
 * them, and then grants the codes to the admin role. The parent is the first permission returned
 * by the repository query with argument 106. The commit runs before the role grant.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddIssueDetailsRulesAndJiraPermissionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var getAll = await context.Permissions.GetAll(106);
        var parent = getAll.Data.FirstOrDefault();
        var permissions = new[]
        {
            PermissionCode.AccessToPreviewIssueRelatedConfigurationItemList,
            PermissionCode.PossibilityToInvokeRulesInIssueDetails
            , PermissionCode.PossibilityToInvokeRulesInIssueDetails
        };

        // Each code is added only if the repository reports it absent, so rerunning the seeder
        // adds no copy of a permission that already exists.
        foreach (var permissionCode in permissions)
        {
            if (!await context.Permissions.Exists(permissionCode))
                await context.Permissions.AddAsync(new Permission(
                    (int)permissionCode,
                    permissionCode.ToString(),
                    context.DralaDexId)
                {
                    ParentId = parent.Id
                });
        }

        await context.CommitAsync();
        // The whole code array, including codes that already existed, is passed to the admin-role
        // grant.
        await MissingRolePermissionsService.AddForAdminRole(context, permissions.Select(x => (int)x).ToList());
    }
}
