/*
 * Builds a permission tree in memory and saves it with one AddAsync and one commit, then grants
 * every code in the tree to the admin role. The root hangs under the settings permission through
 * ParentId.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds the credentials permission under settings, with the four credential permissions as its
    /// children.
    /// </summary>
    public class PermissionCredentialsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // This is the nullable id of the settings permission. .Value throws
            // InvalidOperationException when that permission is missing.
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToSettings);
            var parentPermission = CreatePermission(PermissionCode.FullAccessToCredentials, parentId.Value);

            // The children are created with ParentId null and are tied to the root only through
            // this collection, which is added together with it.
            parentPermission.Children = new List<Permission>()
            {
                CreatePermission(PermissionCode.AccessToPreviewCredentialsList),
                CreatePermission(PermissionCode.PossibilityToAddCredentials),
                CreatePermission(PermissionCode.PossibilityToEditCredentials),
                CreatePermission(PermissionCode.PossibilityToRemoveCredentials)
            };

            await context.Permissions.AddAsync(parentPermission);

            await context.CommitAsync();
            // This runs after the commit, so the whole tree is saved before the admin role is
            // updated. The list holds the root's code and every child's code.
            await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.FullAccessToCredentials,
                (int)PermissionCode.AccessToPreviewCredentialsList,
                (int)PermissionCode.PossibilityToAddCredentials,
                (int)PermissionCode.PossibilityToEditCredentials,
                (int)PermissionCode.PossibilityToRemoveCredentials
            ]);

            // parentId defaults to null, which is how the children are built.
            Permission CreatePermission(PermissionCode code, Guid? parentId = null)
            {
                return new Permission((int)code, code.ToString(), context.DralaDexId)
                {
                    ParentId = parentId
                };
            }
        }
    }
}
