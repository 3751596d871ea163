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
  // Throws if the config management permission is absent, because parent is then null.
  var parentPermissions = await context.Permissions.GetAll((int)PermissionCode.ConfigManagement);
  var parent = parentPermissions.Data.FirstOrDefault();

  // Create new parent permissions
  var detailsActions =
   CreatePermission(PermissionCode.OrganizationDetailsActions, parent.Id, context);

  var structures =
   CreatePermission(PermissionCode.OrganizationStructures, parent.Id, context);

  // The two new parents are stored before their children; child ids are set here so children can
  // point at them.
  await context.Permissions.AddAsync(detailsActions);

  await context.Permissions.AddAsync(structures);

  // Committed first so the children and moved permissions below refer to stored parents.
  await context.CommitAsync();

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.OrganizationDetailsGetArrayOfLocation,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.OrganizationDetailsUpdatePolishNames,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.OrganizationDetailsGetDictionary,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.ViewDetails,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.EditDetails,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.ViewPositions,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.ExpandPositions,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.AddPositions,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.EditPositions,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.DeletePositions,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.MovePositions,
   detailsActions.Id, context));

  await context.Permissions.AddAsync(CreatePermission(PermissionCode.ViewScheme,
   detailsActions.Id, context));

  // Moves existing tree-view permissions under the structures node.
  context.Permissions.EditParent((int)PermissionCode.OrganizationDetailsViewTree, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.OrganizationDetailsExpandedTree, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.OrganizationDetailsOrderTree, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.ViewOrganizationDetailsSummary, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.ViewOrganizationDetailsTable, structures.Id);
  context.Permissions.EditParent((int)PermissionCode.ViewOrganizationDictionary, structures.Id);
  // Moves existing detail and movement-request permissions under the actions node.
  context.Permissions.EditParent((int)PermissionCode.OrganizationDetails, detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.OrganizationImportExport, detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.EmailNotificationsForOrganizationMovementRequests,
   detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.EditingOrganizationUnitsMovementRequest,
   detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.AddingOrganizationUnitsMovementRequest, detailsActions.Id);
  context.Permissions.EditParent((int)PermissionCode.DeletingOrganizationUnitsMovementRequest,
   detailsActions.Id);

  // Commits new children together with the moved parents.
  await context.CommitAsync();
  // Moved permissions are absent here, since the admin role is assumed to hold them already.
  var permissionCodes = new List<int>
  {
   (int)PermissionCode.OrganizationDetailsGetArrayOfLocation,
   (int)PermissionCode.OrganizationDetailsUpdatePolishNames,
   (int)PermissionCode.OrganizationDetailsGetDictionary,
   (int)PermissionCode.ViewDetails,
   (int)PermissionCode.EditDetails,
   (int)PermissionCode.ViewPositions,
   (int)PermissionCode.ExpandPositions,
   (int)PermissionCode.AddPositions,
   (int)PermissionCode.EditPositions,
   (int)PermissionCode.DeletePositions,
   (int)PermissionCode.MovePositions,
   (int)PermissionCode.OrganizationDetailsActions,
   (int)PermissionCode.OrganizationStructures,
   (int)PermissionCode.ViewScheme
  };

  await MissingRolePermissionsService.AddForAdminRole(context, permissionCodes);
 }

 /// <summary>
 /// Sets the id up front so callers can use it as a parent id before saving.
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
