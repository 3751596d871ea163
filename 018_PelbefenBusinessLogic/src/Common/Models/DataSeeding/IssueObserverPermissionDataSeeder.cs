/*
 * Adds permissions for assigning and removing issue observers under the FullAccessToIssues parent
 * permission. It commits them, then grants both to the admin role and only the assign permission
 * to the issue assignee person. Both grants go through MissingRolePermissionsService.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueObserverPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var parentPermissionResult = await context.Permissions.GetAll((int)Pelbefen.Shared.PermissionCode.FullAccessToIssues);

            // The parent permission must exist, because its Id is read for both new permissions
            // with no null check.
            Permission parent = parentPermissionResult.Data.FirstOrDefault();

            // The stored permission name is the enum member name produced by ToString.
            var permission = new Permission((int)PermissionCode.PossibilityToAssignObserver, PermissionCode.PossibilityToAssignObserver.ToString(), context.DralaDexId)
            {
                ParentId = parent.Id
            };
            await context.Permissions.AddAsync(permission);

            var permission2 = new Permission((int)PermissionCode.PossibilityToRemoveObserver, PermissionCode.PossibilityToRemoveObserver.ToString(), context.DralaDexId)
            {
                ParentId = parent.Id
            };
            await context.Permissions.AddAsync(permission2);

            // Commits before the role grants below, so the new permissions are already saved when
            // those grants run.
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToAssignObserver, (int)PermissionCode.PossibilityToRemoveObserver]);
            // The assignee person gets only the assign permission; removal stays with the admin
            // role.
            await MissingRolePermissionsService.AddForIssueAsigneePerson(context, [(int)PermissionCode.PossibilityToAssignObserver]);
        }
    }
}
