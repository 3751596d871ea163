/*
 * Adds two permission trees under the help desk permission, one for management rule definitions
 * and one for management rule action definitions, then grants every code in both trees to the
 * admin role. Each tree is a root permission that holds its children in its Children list. Both
 * roots are handed to the repository and saved by one commit. Only after that does
 * MissingRolePermissionsService look the codes up and attach them to the admin role.
 */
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
  var parentPermissions = await context.Permissions.GetAll((int)PermissionCode.FullAccessToHelpDesk);
  // FirstOrDefault yields null when no FullAccessToHelpDesk permission exists, and both roots then
  // throw on parent.Id, so that permission is a precondition.
  var parent = parentPermissions.Data.FirstOrDefault();

  // Nine children cover the rule definitions: list preview, details, add, edit, remove and
  // assigning an action, plus add, edit and remove of conditions. Only the root sets ParentId; the
  // children are attached through Children.
  var managementRulePermission = new Permission((int)PermissionCode.FullAccessToManagementRuleDefinitions,
   PermissionCode.FullAccessToManagementRuleDefinitions.ToString(), context.DralaDexId)
  {
   ParentId = parent.Id,
   Children = new List<Permission>
   {
    new((int)PermissionCode.AccessToPreviewManagementRuleDefinitionList, PermissionCode.AccessToPreviewManagementRuleDefinitionList.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.PossibilityToAddManagementRuleDefinition, PermissionCode.PossibilityToAddManagementRuleDefinition.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.PossibilityToEditManagementRuleDefinition, PermissionCode.PossibilityToEditManagementRuleDefinition.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.AccessToManagementRuleDefinitionDetails,
     PermissionCode.AccessToManagementRuleDefinitionDetails.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToAssignManagementRuleAction, PermissionCode.PossibilityToAssignManagementRuleAction.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.PossibilityToRemoveManagementRuleDefinition, PermissionCode.PossibilityToRemoveManagementRuleDefinition.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.PossibilityToRemoveManagementRuleCondition, PermissionCode.PossibilityToRemoveManagementRuleCondition.ToString(),
     context.DralaDexId),
    new((int)PermissionCode.PossibilityToEditManagementRuleCondition,
     PermissionCode.PossibilityToEditManagementRuleCondition.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToAddManagementRuleCondition, PermissionCode.PossibilityToAddManagementRuleCondition.ToString(),
     context.DralaDexId)
   }
  };

  // A second root under the same parent, with four children for previewing, adding, editing and
  // removing action definitions.
  var permissionAction = new Permission((int)PermissionCode.FullAccessToManagementRuleActionDefinitions,
   PermissionCode.FullAccessToManagementRuleActionDefinitions.ToString(), context.DralaDexId)
  {
   ParentId = parent.Id,
   Children = new List<Permission>
   {
    new((int)PermissionCode.AccessToPreviewManagementRuleActionDefinitionList, PermissionCode.AccessToPreviewManagementRuleActionDefinitionList.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToAddManagementRuleActionDefinition, PermissionCode.PossibilityToAddManagementRuleActionDefinition.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToEditManagementRuleActionDefinition, PermissionCode.PossibilityToEditManagementRuleActionDefinition.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToRemoveManagementRuleActionDefinition, PermissionCode.PossibilityToRemoveManagementRuleActionDefinition.ToString(),
     context.DralaDexId)
   }
  };


  await context.Permissions.AddAsync(managementRulePermission);
  await context.Permissions.AddAsync(permissionAction);
  // A single commit saves both trees; the role grant below runs after it and skips any code whose
  // lookup finds no permission.
  await context.CommitAsync();
  // Fifteen codes: each root followed by its children, ten for the definitions tree and five for
  // the actions tree. A code left out here is not granted to the admin role, even though its
  // permission is saved.
  var permissionCodes = new List<int>
  {
   (int)PermissionCode.FullAccessToManagementRuleDefinitions,
   (int)PermissionCode.AccessToPreviewManagementRuleDefinitionList,
   (int)PermissionCode.PossibilityToAddManagementRuleDefinition,
   (int)PermissionCode.PossibilityToEditManagementRuleDefinition,
   (int)PermissionCode.AccessToManagementRuleDefinitionDetails,
   (int)PermissionCode.PossibilityToAssignManagementRuleAction,
   (int)PermissionCode.PossibilityToRemoveManagementRuleDefinition,
   (int)PermissionCode.PossibilityToRemoveManagementRuleCondition,
   (int)PermissionCode.PossibilityToEditManagementRuleCondition,
   (int)PermissionCode.PossibilityToAddManagementRuleCondition,
   (int)PermissionCode.FullAccessToManagementRuleActionDefinitions,
   (int)PermissionCode.AccessToPreviewManagementRuleActionDefinitionList,
   (int)PermissionCode.PossibilityToAddManagementRuleActionDefinition,
   (int)PermissionCode.PossibilityToEditManagementRuleActionDefinition,
   (int)PermissionCode.PossibilityToRemoveManagementRuleActionDefinition
  };
  // Grants go only to the role whose SystemCode is Admin_Role, and a code the role already holds
  // is not added again.
  await MissingRolePermissionsService.AddForAdminRole(context, permissionCodes);
 }
}
