/*
 * Adds the permission for previewing the asset view list, named after its enum member and tied to
 * the tenant's DralaDexId, as a child of the full asset management access permission, then
 * commits.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
public class AssetViewAccessPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The first permission with the full asset management code becomes the parent below.
        var viewModulePermission = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToAssetManagement)).Data.FirstOrDefault();

        var accessTypePermission = new Permission((int)PermissionCode.AccessToPreviewAssetViewList,
                                                  ((PermissionCode)PermissionCode.AccessToPreviewAssetViewList).ToString(),
                                                  context.DralaDexId)
        {
            ParentId = viewModulePermission.Id
        };

        await context.Permissions.AddAsync(accessTypePermission);

        await context.CommitAsync();
    }
}
