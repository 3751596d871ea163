/*
 * Creates the asset management permission tree under the permission with code 6 and grants all of
 * it to the admin role. Nine FullAccess permissions are added one by one, then the 24 codes of
 * AssetPermissions in a loop, so 33 permissions are committed together. The admin grant list
 * repeats the nine codes and spreads AssetPermissions into it. A code appended to the array is
 * therefore both created and granted.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetManagementMainPermissionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // parentId is nullable. The first .Value below throws InvalidOperationException if it
            // is null, and that happens before anything is added.
            var parentId = await context.Permissions.GetPermissionIdByCode(6);


            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetTypes, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssets, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetAttributes, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetRules, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetRuleActions, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetReports, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetProtocols, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetDataFileImports, parentId!.Value, context));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetConfiguration, parentId!.Value, context));
            // The asset screens' own permissions (details, history, add, assignments, state changes).
            foreach (var code in AssetPermissions)
            {
                // Each array code goes under the same parent as the nine permissions above.
                await context.Permissions.AddAsync(CreatePermission(code, parentId!.Value, context));
            }

            // One commit covers all 33 permissions, and the admin grant runs only after it.
            await context.CommitAsync();

            // Dodaj uprawnienia dla roli admina
            await MissingRolePermissionsService.AddForAdminRole(context,
            [
                (int)PermissionCode.FullAccessToAssetTypes,
                (int)PermissionCode.FullAccessToAssets,
                (int)PermissionCode.FullAccessToAssetAttributes,
                (int)PermissionCode.FullAccessToAssetRules,
                (int)PermissionCode.FullAccessToAssetRuleActions,
                (int)PermissionCode.FullAccessToAssetReports,
                (int)PermissionCode.FullAccessToAssetProtocols,
                (int)PermissionCode.FullAccessToAssetDataFileImports,
                (int)PermissionCode.FullAccessToAssetConfiguration,
                .. AssetPermissions.Select(x => (int)x)
            ]);
        }

        /// <summary>
        /// Ordered list of the asset screen permissions. It feeds both the creation loop and, cast
        /// to int, the admin grant list. Being a static field, it is initialised before
        /// SeedDataAsync first reads it.
        /// </summary>
        private static readonly PermissionCode[] AssetPermissions = [PermissionCode.AccessToAssetDetails, PermissionCode.AccessToPreviewAssetHistory, PermissionCode.AccessToPreviewAssetManagementFormList, PermissionCode.AccessToPreviewAssetRelatedFileAttachmentsList, PermissionCode.AccessToPreviewAssetRelatedServiceCompanyList, PermissionCode.PossibilityToAddAsset, PermissionCode.PossibilityToArchiveAsset, PermissionCode.PossibilityToAssignAssetToAsset, PermissionCode.PossibilityToAssignAssetToPerson, PermissionCode.PossibilityToAssignDocumentToAsset, PermissionCode.PossibilityToAssignFileAttachmentToAsset, PermissionCode.PossibilityToAssignLocationStructureToAsset, PermissionCode.PossibilityToAssignManagedByToAsset, PermissionCode.PossibilityToAssignOrganizationalStructureToAsset, PermissionCode.PossibilityToAssignServiceCompanyToAsset, PermissionCode.PossibilityToAssignUsedByAndManagedByToAsset, PermissionCode.PossibilityToChangeAssetType, PermissionCode.PossibilityToConfirmReceiptOfTransferredAsset, PermissionCode.PossibilityToConfirmReturnOfTransferredAsset, PermissionCode.PossibilityToIssueWarehouseGoodsFromAsset, PermissionCode.PossibilityToLiquidateAsset, PermissionCode.PossibilityToRemoveAssetToAssetAssignment, PermissionCode.PossibilityToRemoveDocumentToAssetAssignment, PermissionCode.PossibilityToRemoveFileAttachmentToAssetAssignment];

        /// <summary>
        /// Builds a permission from the numeric enum value, the enum member name (for example
        /// FullAccessToAssets) and the context's DralaDexId, then sets ParentId.
        /// </summary>
        private static Permission CreatePermission(PermissionCode code, Guid parentId, DAOContext context) =>
            new((int)code, code.ToString(), context.DralaDexId)
            {
                ParentId = parentId
            };
    }
}
