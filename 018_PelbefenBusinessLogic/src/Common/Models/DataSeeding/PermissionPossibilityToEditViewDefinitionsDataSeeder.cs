/*
 * Adds the PossibilityToEditViewDefinitions permission beneath the FullAccessToHelpDesk
 * permission, saves it, and then grants it to the agent roles through
 * MissingRolePermissionsService.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PermissionPossibilityToEditViewDefinitionsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        const PermissionCode permissiongCode = PermissionCode.PossibilityToEditViewDefinitions;

        // If no permission has the FullAccessToHelpDesk code, parentId is null and .Value throws
        // before anything is added.
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToHelpDesk);
        await context.Permissions.AddAsync(Create(permissiongCode, parentId!.Value, context));
        await context.CommitAsync();

        // This runs after the commit, so the new permission row is already saved when the grant
        // looks it up.
        await MissingRolePermissionsService.AddForAgentRoles(context, new List<int>() { (int)permissiongCode });
    }

    private static Permission Create(PermissionCode code, Guid parentId, DAOContext context)
    {
        return new Permission((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
    }
}
