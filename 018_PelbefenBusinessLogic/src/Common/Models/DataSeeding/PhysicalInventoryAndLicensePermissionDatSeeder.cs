/*
 * Adds the physical-inventory permission under the FullAccessToAssetManagement permission, commits
 * it, and grants the code to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PhysicalInventoryAndLicensePermissionDatSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // .Value throws InvalidOperationException when no FullAccessToAssetManagement
            // permission exists, before anything is added.
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetManagement);
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToPhysicalInventory, parentId!.Value));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToPhysicalInventory, parentId!.Value));
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.FullAccessToPhysicalInventory, (int)PermissionCode.FullAccessToPhysicalInventory]);

            // Builds a permission named after its enum member, scoped to the context's DralaDexId,
            // under the given parent.
            Permission CreatePermission(PermissionCode code, Guid parentId)
            {
                return new Permission((int)code, code.ToString(), context.DralaDexId)
                {
                    ParentId = parentId,
                };
            }
        }
    }
}
