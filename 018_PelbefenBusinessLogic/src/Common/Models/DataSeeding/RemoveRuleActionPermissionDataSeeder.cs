/*
 * Creates three rule-action permissions, each under a different existing parent (help desk,
 * document management and roles), commits them, and then grants all three codes to the admin role.
 * All parent Ids are looked up by code before any insert, and the commit precedes the role grant.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class RemoveRuleActionPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        //find id of existing parent Helpdesk permission
        var parentHelpdesk = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToHelpDesk);

        //find id of existing parent Document permission
        var parentDocument = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToManageDocument);

        //find id of existing parent Management permission
        var parentManagement = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToRoles);


        //create missing child permissions
        await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToAddManagementRuleActionDefinition, parentHelpdesk.GetValueOrDefault(), context));

        // GetValueOrDefault keeps the insert going even when a parent code is not found.
        await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToEditManagementRuleActionDefinition, parentDocument.GetValueOrDefault(), context));

        await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToManagementRuleDefinitions, parentManagement.GetValueOrDefault(), context));

        await context.CommitAsync();

        // The three codes passed here match the three permissions added above, and they are
        // granted only after the commit has saved them.
        await MissingRolePermissionsService.AddForAdminRole(context,
            [(int)PermissionCode.PossibilityToAddManagementRuleActionDefinition, (int)PermissionCode.PossibilityToEditManagementRuleActionDefinition, (int)PermissionCode.FullAccessToManagementRuleDefinitions]);
    }


    /// <summary>
    /// Builds an unsaved permission whose numeric code and name both come from the enum member,
    /// scoped to the context's DralaDexId; FullAccessToManagementRuleDefinitions, for example,
    /// gives its integer value and that exact name string.
    /// </summary>
    private static Permission CreatePermission(PermissionCode code, Guid parentId, DAOContext context) =>
        new((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
}
