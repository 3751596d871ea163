using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ProductPermissionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The new products node is attached under the asset management permission. If that
            // permission is not found, FirstOrDefault returns null and the Id access below throws.
            var assetsPermissions = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToAssetManagement)).Data.FirstOrDefault();
            List<Permission> children =
            [
                new Permission((int)PermissionCode.AccessToPreviewProductList, nameof(PermissionCode.AccessToPreviewProductList), context.DralaDexId, null),
                new Permission((int)PermissionCode.PossibilityToAddProduct, nameof(PermissionCode.PossibilityToAddProduct), context.DralaDexId, null),
                new Permission((int)PermissionCode.PossibilityToEditProduct, nameof(PermissionCode.PossibilityToEditProduct), context.DralaDexId, null),
                new Permission((int)PermissionCode.PossibilityToRemoveProduct, nameof(PermissionCode.PossibilityToRemoveProduct), context.DralaDexId, null),
            ];

            // The four product permissions are added as children of this node and are saved
            // together with it in one AddAsync.
            var productPermission = new Permission((int)PermissionCode.FullAccessToProducts, PermissionCode.FullAccessToProducts.ToString(), context.DralaDexId, null)
            {
                ParentId = assetsPermissions.Id,
                Children = children
            };

            await context.Permissions.AddAsync(productPermission);
            await context.CommitAsync();

            // The permissions must be stored before a role can be given them.
            await MissingRolePermissionsService.AddForAdminRole(context, [productPermission.Code, .. children.Select(x => x.Code)]);
        }
    }
}
