/*
 * Adds organization-detail permissions as children of the existing full organizations access
 * permission, saves them, then grants their codes to the admin role. The parent is looked up by
 * code, so that permission must exist before this seeder runs.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.Permissions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class OrganizationDetailsPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // GetAll is filtered by the parent's code, and FirstOrDefault takes the first match.
            // If there is no match, parent is null and reading parent.Id below throws.
            var all = await context.Permissions.GetAll((int)Pelbefen.Shared.PermissionCode.FullAccessToOrganizations);
            var parent = all.Data.FirstOrDefault();

            await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationSLAContractList, parent.Id));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationSLAContractList, parent.Id));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationSLAContractList, parent.Id));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToEditOrganization, parent.Id));
            await context.CommitAsync();

            // This runs after the commit, so the new permissions are saved before the admin role
            // is extended.
            await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.AccessToPreviewOrganizationSLAContractList,
                (int)PermissionCode.AccessToPreviewOrganizationSLAContractList,
                (int)PermissionCode.AccessToPreviewOrganizationSLAContractList,
                (int)PermissionCode.PossibilityToEditOrganization,
            ]);

            // Uses the enum member's integer value as the code and its name as the permission
            // name, and sets the parent through ParentId.
            Permission CreatePermission(PermissionCode code, Guid? parentId = null)
            {
                return new Permission((int)code, code.ToString(), context.DralaDexId, null)
                {
                    ParentId = parentId
                };
            }
        }
    }
}
