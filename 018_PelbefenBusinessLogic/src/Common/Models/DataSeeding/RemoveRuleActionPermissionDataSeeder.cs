using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class RemoveRuleActionPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        //find id of existing parent Helpdesk permission
        var parentHelpdesk = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.Helpdesk);

        //find id of existing parent Document permission
        var parentDocument = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.ManageAuditTrail);

        //find id of existing parent Management permission
        var parentManagement = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.RolesAdministration);


        //create missing child permissions
        await context.Permissions.AddAsync(CreatePermission(PermissionCode.AddRuleAction, parentHelpdesk.GetValueOrDefault(), context));

        // EditRuleAction goes under ManageAuditTrail, not under Helpdesk like AddRuleAction.
        await context.Permissions.AddAsync(CreatePermission(PermissionCode.EditRuleAction, parentDocument.GetValueOrDefault(), context));

        await context.Permissions.AddAsync(CreatePermission(PermissionCode.RuleActionsAdministration, parentManagement.GetValueOrDefault(), context));

        await context.CommitAsync();

        // Admin grants are added only after the commit, once all three permissions exist.
        await MissingRolePermissionsService.AddForAdminRole(context,
            [(int)PermissionCode.AddRuleAction, (int)PermissionCode.EditRuleAction, (int)PermissionCode.RuleActionsAdministration]);
    }


    private static Permission CreatePermission(PermissionCode code, Guid parentId, DAOContext context) =>
        new((int)code, code.ToString(), context.DralaDexId)
        {
            ParentId = parentId
        };
}
