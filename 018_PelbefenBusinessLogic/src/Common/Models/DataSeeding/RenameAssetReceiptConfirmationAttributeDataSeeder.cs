/*
 * Makes sure the edit-asset permission exists under its expected name. If a permission with that
 * code is found, only its Name is reset to the enum member's name and saved. Otherwise it is
 * created under the asset-attributes full-access permission, committed and granted to the admin
 * role. Each branch commits on its own and then returns.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    internal class RenameAssetReceiptConfirmationAttributeDataSeeder :IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            //check it was seeded already

            var existingPermission = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PossibilityToEditAsset);
            if (existingPermission.HasValue)
            {
                var oldPermission = (await context.Permissions.GetAsync(existingPermission.Value)).Data.FirstOrDefault();
                // The existing Id is kept and only Name changes.
                oldPermission.Name = PermissionCode.PossibilityToEditAsset.ToString();
                await context.Permissions.EditAsync(oldPermission);
                await context.CommitAsync();
                return;
            }
            else
            {
                var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetAttributes);
                // Value requires the asset-attributes parent to be present; when the lookup
                // returns null, reading Value throws InvalidOperationException before anything is
                // added.
                await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToEditAsset, parentId!.Value, context));

               
                await context.CommitAsync();
                await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToEditAsset]);


                return;
            }

        }
        private static Permission CreatePermission(PermissionCode code, Guid parentId, DAOContext context) =>
        new((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
