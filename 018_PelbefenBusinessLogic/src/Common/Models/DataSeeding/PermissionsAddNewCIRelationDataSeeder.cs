/*
 * Adds the PossibilityToAddNewCIRelation permission beneath FullAccessToConfigurationItems, saves
 * it, and then grants it to the administrator role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionsAddNewCIRelationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        const PermissionCode dataCategoryCode = PermissionCode.PossibilityToAddNewCIRelation;

        // That category has to exist already, for example from PermissionsAddNewCIDataSeeder;
        // otherwise category is null and .Value throws.
        var category = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToConfigurationItems);

        await context.Permissions.AddAsync(Create(dataCategoryCode, category!.Value, context));
        await context.CommitAsync();

        // The grant follows the commit, so the new permission is saved when roles are linked to
        // it.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>() { (int)dataCategoryCode });
    }

    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
