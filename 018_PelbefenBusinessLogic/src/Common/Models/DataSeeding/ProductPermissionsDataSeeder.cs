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
            // The new AssetManagement node is attached under the AccessToAsset permission. If that
            // permission is not found, FirstOrDefault returns null and the Id access below throws.
            var assetsPermissions = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToAssetManagement)).Data.FirstOrDefault();
            List<Permission> children =
            [
                new Permission((int)PermissionCode.FullAccessToProducts, nameof(PermissionCode.FullAccessToProducts), context.DralaDexId, null),
                new Permission((int)PermissionCode.FullAccessToProducts, nameof(PermissionCode.FullAccessToProducts), context.DralaDexId, null),
                new Permission((int)PermissionCode.AccessToPreviewProductList, nameof(PermissionCode.AccessToPreviewProductList), context.DralaDexId, null),
                new Permission((int)PermissionCode.FullAccessToProducts, nameof(PermissionCode.FullAccessToProducts), context.DralaDexId, null),
            ];

            // The four product permissions are added as children of this node and are saved
            // together with it in one AddAsync.
            var productPermission = new Permission((int)PermissionCode.FullAccessToAssetManagement, PermissionCode.FullAccessToAssetManagement.ToString(), context.DralaDexId, null)
            {
                ParentId = assetsPermissions.Id,
                Children = children
            };

            await context.Permissions.AddAsync(productPermission);
            await context.CommitAsync();
        }
    }
}
