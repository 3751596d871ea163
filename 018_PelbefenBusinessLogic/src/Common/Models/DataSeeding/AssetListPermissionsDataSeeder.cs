/*
 * Seeds permissions carrying the AccessToPreviewAssetList code as children of the permission found
 * by the FullAccessToAssets code, then passes those codes to
 * MissingRolePermissionsService.AddForAdminRole. SeedDataAsync first resolves the parent's id and
 * builds each new Permission through MakeNewPermission. It queues them on the shared context and
 * commits them, and only then calls the service. The parent permission must already exist in the
 * store when this runs, so whatever creates it has to run earlier. Every new row is tied to the
 * context's DralaDexId.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetListPermissionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // GetPermissionIdByCode yields a nullable Guid. The first parentId.Value below throws
        // InvalidOperationException when it is null, so a missing parent stops the seeder before
        // anything is queued or committed.
        Guid? parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssets);

        // Each line builds a fresh Permission through MakeNewPermission and queues it on the
        // context, and nothing is saved until CommitAsync below. All calls pass the same code and
        // parent, so every queued object gets the same code, name, DralaDexId and ParentId.
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));
        await context.Permissions.AddAsync(MakeNewPermission(PermissionCode.AccessToPreviewAssetList, parentId.Value, context));

        // The queued permissions are committed before AddForAdminRole runs. That call receives
        // only int codes and the context, not the Permission objects or their ids, so the new rows
        // are already persisted when it starts.
        await context.CommitAsync();
        // Each list entry is the int value of the same enum member used for the permissions queued
        // above.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>()
        {
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList,
            (int)PermissionCode.AccessToPreviewAssetList
        });
    }

    /// <summary>
    /// Builds a child permission of parentId under the context's DralaDexId; the caller adds
    /// it to the context and commits.
    /// </summary>
    private static Permission MakeNewPermission(PermissionCode code, Guid parentId, DAOContext context)
    {
        // The code's int value and its enum member name, for example "AccessToPreviewAssetList",
        // become the first two constructor arguments, so the stored name always follows the enum
        // identifier. ParentId is set by the object initializer after the constructor runs.
        return new Permission((int)code, code.ToString(), context.DralaDexId, null)
        {
            ParentId = parentId
        };
    }
}
