using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ManagementRulePermissionDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  // Throws if the service desk group permission is absent, because parent is then null.
  var parentPermissions = await context.Permissions.GetAll((int)PermissionCode.ServiceDeskGroup);
  var parent = parentPermissions.Data.FirstOrDefault();

  // Each tree is added with its children in one call, so child ids link to their own root.
  var managementRulePermission = new Permission((int)PermissionCode.ManagementRules,
   PermissionCode.ManagementRules.ToString(), context.DralaDexId)
  {
   ParentId = parent.Id,
   Children = new List<Permission>
   {
    new((int)PermissionCode.ViewManagementRule, PermissionCode.ViewManagementRule.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.AddManagementRule, PermissionCode.AddManagementRule.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.EditManagementRule, PermissionCode.EditManagementRule.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.AdvancedEditingManagementRule,
     PermissionCode.AdvancedEditingManagementRule.ToString(), context.DralaDexId),
    new((int)PermissionCode.BlockManagementRule, PermissionCode.BlockManagementRule.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.DeleteManagementRule, PermissionCode.DeleteManagementRule.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.ExecuteManagementRule, PermissionCode.ExecuteManagementRule.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.ResetConditionTimeManagementRule,
     PermissionCode.ResetConditionTimeManagementRule.ToString(), context.DralaDexId),
    new((int)PermissionCode.AddManagementCondition, PermissionCode.AddManagementCondition.ToString(),
     context.DralaDexId)
   }
  };

  // Rule actions sit beside management rules under the same service desk parent, not beneath them.
  var permissionAction = new Permission((int)PermissionCode.RuleActions,
   PermissionCode.RuleActions.ToString(), context.DralaDexId)
  {
   ParentId = parent.Id,
   Children = new List<Permission>
   {
    new((int)PermissionCode.ViewRuleAction, PermissionCode.ViewRuleAction.ToString(), context.DralaDexId),
    new((int)PermissionCode.AddRuleAction, PermissionCode.AddRuleAction.ToString(), context.DralaDexId),
    new((int)PermissionCode.EditRuleAction, PermissionCode.EditRuleAction.ToString(), context.DralaDexId),
    new((int)PermissionCode.DeleteRuleAction, PermissionCode.DeleteRuleAction.ToString(),
     context.DralaDexId)
   }
  };


  await context.Permissions.AddAsync(managementRulePermission);
  await context.Permissions.AddAsync(permissionAction);
  // Commit first so the admin grant below can find all fifteen permissions by code.
  await context.CommitAsync();
  // Must list both roots and every child; a code left out here stays ungranted to admins.
  var permissionCodes = new List<int>
  {
   (int)PermissionCode.ManagementRules,
   (int)PermissionCode.ViewManagementRule,
   (int)PermissionCode.AddManagementRule,
   (int)PermissionCode.EditManagementRule,
   (int)PermissionCode.AdvancedEditingManagementRule,
   (int)PermissionCode.BlockManagementRule,
   (int)PermissionCode.DeleteManagementRule,
   (int)PermissionCode.ExecuteManagementRule,
   (int)PermissionCode.ResetConditionTimeManagementRule,
   (int)PermissionCode.AddManagementCondition,
   (int)PermissionCode.RuleActions,
   (int)PermissionCode.ViewRuleAction,
   (int)PermissionCode.AddRuleAction,
   (int)PermissionCode.EditRuleAction,
   (int)PermissionCode.DeleteRuleAction
  };
  // Nothing stops a second run from adding the permission trees again; only the role grants are
  // checked.
  await MissingRolePermissionsService.AddForAdminRole(context, permissionCodes);
 }
}
