/*
 * Adds the permission to post issue comments as internal entries under the full issues permission,
 * commits it, then grants it to agent roles.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds the internal-entry comment permission under PelbefenComments.
    /// </summary>
    public class PermissionPossibilityToAddIssueCommentsAsInternalEntryDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // This is a nullable id, and .Value below throws InvalidOperationException if the full
            // issues permission is missing.
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToIssues);

            await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToAddIssueCommentsAsInternalEntry, parentId.Value));
            await context.CommitAsync();

            // This grant goes to agent roles through AddForAgentRoles, not to the admin role that
            // the other permission seeders use.
            await MissingRolePermissionsService.AddForAgentRoles(context, [
                (int)PermissionCode.PossibilityToAddIssueCommentsAsInternalEntry
            ]);

            // Takes a non-nullable parent id, so every permission it builds has a parent.
            Domain.Entities.Permissions.Permission CreatePermission(PermissionCode code, Guid parentId)
            {
                return new Domain.Entities.Permissions.Permission((int)code, code.ToString(), context.DralaDexId)
                {
                    ParentId = parentId
                };
            }
        }
    }
}
