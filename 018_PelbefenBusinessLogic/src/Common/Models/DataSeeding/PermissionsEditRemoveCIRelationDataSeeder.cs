/*
 * Adds the PossibilityToEditCIRelation and PossibilityToRemoveCIRelation permissions beneath
 * FullAccessToConfigurationItems, saves both in one commit, and then grants both to the
 * administrator role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;


public class PermissionsEditRemoveCIRelationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        const PermissionCode edit = PermissionCode.PossibilityToEditCIRelation;
        const PermissionCode remove = PermissionCode.PossibilityToRemoveCIRelation;


        var addnewCategory = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToConfigurationItems); // CMDB Add New CI category

        // Both permissions share the same parent id. A missing FullAccessToConfigurationItems
        // permission makes .Value throw here, before either is added.
        await context.Permissions.AddAsync(Create(edit, addnewCategory!.Value, context));
        await context.Permissions.AddAsync(Create(remove, addnewCategory!.Value, context));
        await context.CommitAsync();

        // The grant names exactly the two codes added above and runs after they are saved.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int>() { (int)edit, (int)remove });
    }

    /// <summary>
    /// The permission takes its code's enum name as its name and the context's DralaDexId.
    /// </summary>
    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
