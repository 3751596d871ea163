/*
 * Creates two organization permission nodes under the settings permission, hangs organization
 * detail permissions below one of them, moves existing permissions by code under the new nodes,
 * and grants the listed codes to the admin role. The work runs in three saved stages. First the
 * two nodes are committed. Then the children and parent moves are staged and committed. Last,
 * MissingRolePermissionsService looks each code up and attaches it to the admin role.
 * CreatePermission gives each node its own Guid up front, which is how later steps refer to
 * detailsActions and structures.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class MissingOrganizationDetailsPermissionsDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  var parentPermissions = await context.Permissions.GetAll((int)PermissionCode.FullAccessToSettings);
  // The FullAccessToSettings permission must exist; otherwise parent is null and parent.Id throws
  // before anything is written.
  var parent = parentPermissions.Data.FirstOrDefault();

  // Create new parent permissions
  var detailsActions =
   CreatePermission(PermissionCode.FullAccessToOrganizationDetailsActions, parent.Id, context);

  var structures =
   CreatePermission(PermissionCode.FullAccessToOrganizationStructures, parent.Id, context);

  // Both nodes have the settings permission as parent, and their Ids come from CreatePermission
  // rather than from the store.
  await context.Permissions.AddAsync(detailsActions);

  await context.Permissions.AddAsync(structures);

  // This commit stores the two nodes before any permission that names detailsActions.Id as its
  // parent is added.
  await context.CommitAsync();

  // Each call below builds a fresh Permission with a new Guid and ParentId set to
  // detailsActions.Id, adding a new row rather than looking up an existing one.
  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationLocationStructureList,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToOrganizationDetailsActions,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewDictionaryDefinitionsList,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToOrganizationDetails,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToEditOrganization,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationStructures,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationStructures,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToAddOrganizationalStructureItem,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToEditOrganizationalStructureItem,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToRemoveOrganizationalStructureItem,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToEditOrganizationalStructureItem,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationStructures,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationCostCenterList,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationContractBillingRateList,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AccessToPreviewOrganizationContactsList,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToAssignPersonToOrganization,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToRemoveOrganizationRelatedCostCenter,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToRemoveOrganizationRelatedDocument,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.PossibilityToOrganizationCreatePerson,
   detailsActions.Id, context));

  // EditParent takes an integer permission code and the Id of a new parent; it is called without
  // await, and the calls below point at either structures or detailsActions.
  context.Permissions.EditParent((int)PermissionCode.FullAccessToOrganizationDetailsActions, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.FullAccessToOrganizationDetailsActions, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.FullAccessToOrganizationDetailsActions, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.FullAccessToOrganizationDetailsActions, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.FullAccessToOrganizationDetailsActions, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.AccessToPreviewDictionaryDefinitionsList, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.FullAccessToOrganizationDetailsActions, detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.FullAccessToAssetDataFileImports, detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.PossibilityToAddRequest,
   detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.PossibilityToAddRequest,
   detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.PossibilityToAddRequest, detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.PossibilityToAddRequest,
   detailsActions.Id);

  // Saves the staged children and parent moves; it has to come before the role grant, which skips
  // codes its lookup does not find.
  await context.CommitAsync();
  // AddForRole applies Distinct to this list, so a code listed more than once is granted once, and
  // for each code it grants the first permission its lookup returns.
  var permissionCodes = new List<int>
  {
   (int)PermissionCode.AccessToPreviewOrganizationLocationStructureList,
   (int)PermissionCode.FullAccessToOrganizationDetailsActions,
   (int)PermissionCode.AccessToPreviewDictionaryDefinitionsList,
   (int)PermissionCode.AccessToOrganizationDetails,
   (int)PermissionCode.PossibilityToEditOrganization,
   (int)PermissionCode.AccessToPreviewOrganizationStructures,
   (int)PermissionCode.AccessToPreviewOrganizationStructures,
   (int)PermissionCode.PossibilityToAddOrganizationalStructureItem,
   (int)PermissionCode.PossibilityToEditOrganizationalStructureItem,
   (int)PermissionCode.PossibilityToRemoveOrganizationalStructureItem,
   (int)PermissionCode.PossibilityToEditOrganizationalStructureItem,
   (int)PermissionCode.FullAccessToOrganizationDetailsActions,
   (int)PermissionCode.FullAccessToOrganizationStructures,
   (int)PermissionCode.AccessToPreviewOrganizationStructures,
   (int)PermissionCode.AccessToPreviewOrganizationCostCenterList,
   (int)PermissionCode.AccessToPreviewOrganizationContractBillingRateList,
   (int)PermissionCode.AccessToPreviewOrganizationContactsList,
   (int)PermissionCode.PossibilityToAssignPersonToOrganization,
   (int)PermissionCode.PossibilityToRemoveOrganizationRelatedCostCenter,
   (int)PermissionCode.PossibilityToRemoveOrganizationRelatedDocument,
   (int)PermissionCode.PossibilityToOrganizationCreatePerson
  };

  // The admin role is found by its SystemCode, and permissions it already holds are left as they
  // are.
  await MissingRolePermissionsService.AddForAdminRole(context, permissionCodes);
 }

 /// <summary>
 /// Builds an unsaved Permission whose name is the enum member name (for example,
 /// PermissionCode.AccessToOrganizationDetails gives "AccessToOrganizationDetails"), scoped to
 /// context.DralaDexId. Its Id is a new Guid, so callers can use it as a ParentId before it is
 /// saved.
 /// </summary>
 private static Permission CreatePermission(PermissionCode code, Guid? parentId, DAOContext context)
 {
  return new Permission((int)code, code.ToString(), context.DralaDexId)
  {
   ParentId = parentId,
   Id = Guid.NewGuid()
  };
 }
}
