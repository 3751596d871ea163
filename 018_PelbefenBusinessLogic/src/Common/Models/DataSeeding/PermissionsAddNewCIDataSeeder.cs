/*
 * Creates the FullAccessToConfigurationItems category under FullAccessToCMDB and saves it. It then
 * reads the category's id back and adds PossibilityToAddNewCI beneath it. After a second save,
 * both codes are granted to the administrator role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionsAddNewCIDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        const PermissionCode dataCategoryCode = PermissionCode.FullAccessToConfigurationItems;

        // A missing FullAccessToCMDB permission leaves category null, and .Value throws.
        var category = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToCMDB);
        await context.Permissions.AddAsync(Create(dataCategoryCode, category!.Value, context));

        // This commit must come first, because the next lookup reads the new category's id back by
        // its code.
        await context.CommitAsync();

        var ciCategory = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToConfigurationItems);
        await context.Permissions.AddAsync(Create(PermissionCode.PossibilityToAddNewCI, ciCategory!.Value, context));

        // The second commit saves the child permission, and only after it does the admin grant
        // run.
        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(
            context,
            new List<int>() { (int)PermissionCode.FullAccessToConfigurationItems, (int)PermissionCode.PossibilityToAddNewCI });
    }

    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
