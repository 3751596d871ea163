/*
 * Adds two system permissions and grants both to the admin role. The first sits under the
 * permission found by code 6. The second is FullAccessToCMDB, parented to the id returned for that
 * same code. The lookup results go in as returned, without unwrapping.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetManagementFormsAndSelectCommentTypePermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var custodianPermissionId = await context.Permissions.GetPermissionIdByCode(6);
            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.AccessToPreviewAssetManagementFormList, custodianPermissionId, context.DralaDexId));

            var workSectionPermissionId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToCMDB);
            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.FullAccessToCMDB, workSectionPermissionId, context.DralaDexId));

            // Both permissions are committed before MissingRolePermissionsService.AddForAdminRole
            // receives their numeric codes.
            await context.CommitAsync();

            // Dodaj uprawnienia dla roli admina
            await MissingRolePermissionsService.AddForAdminRole(context,
            [
                (int)PermissionCode.AccessToPreviewAssetManagementFormList,
                (int)PermissionCode.FullAccessToCMDB
            ]);
        }
    }
}
