/*
 * Adds AccessToPreviewAssetRelatedProtocolsList beneath the FullAccessToAssets permission, saves
 * it, and then grants that code to the administrator role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionsAssetProtocolsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // If no FullAccessToAssets permission exists, category is null and .Value throws before
        // anything is added.
        var category = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssets);

        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewAssetRelatedProtocolsList, category!.Value, context));
        await context.Permissions.AddAsync(Create(PermissionCode.AccessToPreviewAssetRelatedProtocolsList, category!.Value, context));
        // Both AddAsync calls above only stage rows; this commit writes them.
        await context.CommitAsync();

        // The grant runs after the commit, so the code it names already has a saved permission.
        await MissingRolePermissionsService.AddForAdminRole(
            context,
            new List<int>() { (int)PermissionCode.AccessToPreviewAssetRelatedProtocolsList, (int)PermissionCode.AccessToPreviewAssetRelatedProtocolsList });
    }

    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
