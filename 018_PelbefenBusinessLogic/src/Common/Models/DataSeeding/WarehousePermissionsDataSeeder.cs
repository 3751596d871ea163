/*
 * Looks up the id of the asset management permission by its code. It builds a
 * FullAccessToWarehouses permission under that id, with the codes in childCodes as its children.
 * It adds that tree and commits. It then grants the parent code and every child code to the admin
 * role. No existing codes are checked here.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the warehouse permissions (warehouses, their products, documents and inventories) under
/// the asset management permission, next to the product permissions, and grants them to the admin role.
/// </summary>
public class WarehousePermissionsDataSeeder : IDataSeeder
{
    /// <summary>
    /// One list is used both to build the child permissions and to build the admin grant, so a code
    /// added here is created and granted together; its position only sets the order of Children.
    /// </summary>
    private static readonly PermissionCode[] childCodes =
    [
        PermissionCode.AccessToPreviewWarehouseList,
        PermissionCode.PossibilityToAddWarehouse,
        PermissionCode.PossibilityToEditWarehouse,
        PermissionCode.PossibilityToRemoveWarehouse,
        PermissionCode.AccessToPreviewWarehouseProductList,
        PermissionCode.PossibilityToAddWarehouseProduct,
        PermissionCode.PossibilityToEditWarehouseProduct,
        PermissionCode.PossibilityToRemoveWarehouseProduct,
        PermissionCode.AccessToPreviewWarehouseDocumentList,
        PermissionCode.PossibilityToAddWarehouseDocument,
        PermissionCode.PossibilityToAddWarehouseDocumentGRN,
        PermissionCode.PossibilityToAddWarehouseDocumentIGRN,
        PermissionCode.PossibilityToAddWarehouseDocumentIGIN,
        PermissionCode.PossibilityToAddWarehouseDocumentIT,
        PermissionCode.PossibilityToAddWarehouseDocumentST,
        PermissionCode.PossibilityToEditWarehouseDocument,
        PermissionCode.PossibilityToEditWarehouseDocumentGRN,
        PermissionCode.PossibilityToEditWarehouseDocumentIGRN,
        PermissionCode.PossibilityToEditWarehouseDocumentIGIN,
        PermissionCode.PossibilityToEditWarehouseDocumentIT,
        PermissionCode.PossibilityToEditWarehouseDocumentST,
        PermissionCode.PossibilityToRemoveWarehouseDocument,
        PermissionCode.PossibilityToRemoveWarehouseDocumentGRN,
        PermissionCode.PossibilityToRemoveWarehouseDocumentIGRN,
        PermissionCode.PossibilityToRemoveWarehouseDocumentIGIN,
        PermissionCode.PossibilityToRemoveWarehouseDocumentIT,
        PermissionCode.PossibilityToRemoveWarehouseDocumentST,
        PermissionCode.AccessToPreviewWarehouseInventoryList,
    ];

    public async Task SeedDataAsync(DAOContext context)
    {
        // The parent is found by code at run time, so no parent id is fixed in the seeder.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetManagement);

        // Each permission's number is the enum's int value and its name the enum member's name,
        // e.g. FullAccessToWarehouses gets the name "FullAccessToWarehouses"; the children get no
        // ParentId here and are tied to the parent only through its Children list.
        var warehousePermission = new Permission((int)PermissionCode.FullAccessToWarehouses, PermissionCode.FullAccessToWarehouses.ToString(), context.DralaDexId)
        {
            ParentId = parentId,
            Children = childCodes.Select(code => new Permission((int)code, code.ToString(), context.DralaDexId)).ToList()
        };

        // Only the parent is passed to AddAsync; the children go in as part of its Children list.
        await context.Permissions.AddAsync(warehousePermission);
        await context.CommitAsync();

        // The permissions must be stored before a role can be given them.
        await MissingRolePermissionsService.AddForAdminRole(context,
            [(int)PermissionCode.FullAccessToWarehouses, .. childCodes.Select(code => (int)code)]);
    }
}
