/*
 * Adds the warehouse supplier permission under the full warehouses permission and commits it, with
 * no role grant.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PermissionAddWarehouseSupplierDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToWarehouses);

            // parentId is assigned as it is, without .Value, so a missing parent leaves ParentId
            // null instead of throwing.
            await context.Permissions.AddAsync(new Permission((int)PermissionCode.PossibilityToAddWarehouseSupplier, PermissionCode.PossibilityToAddWarehouseSupplier.ToString(), context.DralaDexId)
            {
                ParentId = parentId
            });

            await context.CommitAsync();
        }
    }
}
