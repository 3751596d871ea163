/*
 * Adds a mail filter permission tree under the settings permission and grants it to the admin
 * role. The root FullAccessToMailFilters carries four child permissions, for preview, add, edit
 * and remove. The tree is saved first, and then all five codes go to
 * MissingRolePermissionsService.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class MailFilterDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  var parentPermissions = await context.Permissions.GetAll((int)PermissionCode.FullAccessToSettings);
  // The settings permission must exist: if the lookup returns nothing, parent is null and reading
  // parent.Id throws before anything is added.
  var parent = parentPermissions.Data.FirstOrDefault();

  var mailFilterPermission = new Permission((int)PermissionCode.FullAccessToMailFilters,
   PermissionCode.FullAccessToMailFilters.ToString(), context.DralaDexId)
  {
   ParentId = parent.Id,
   Children = new List<Permission>
   {
    new((int)PermissionCode.AccessToPreviewMailFiltersList, PermissionCode.AccessToPreviewMailFiltersList.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToAddMailFilters, PermissionCode.PossibilityToAddMailFilters.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToEditMailFilters, PermissionCode.PossibilityToEditMailFilters.ToString(), context.DralaDexId),
    new((int)PermissionCode.PossibilityToRemoveMailFilters, PermissionCode.PossibilityToRemoveMailFilters.ToString(), context.DralaDexId)
   }
  };


  await context.Permissions.AddAsync(mailFilterPermission);
  // Committing before the grant matters, because AddForRole looks each code up through
  // context.Permissions and skips any code it doesn't find.
  await context.CommitAsync();

  var permissionCodes = new List<int>
  {
   (int)PermissionCode.FullAccessToMailFilters,
   (int)PermissionCode.AccessToPreviewMailFiltersList,
   (int)PermissionCode.PossibilityToAddMailFilters,
   (int)PermissionCode.PossibilityToEditMailFilters,
   (int)PermissionCode.PossibilityToRemoveMailFilters
  };
  await MissingRolePermissionsService.AddForAdminRole(context, permissionCodes);
 }
}
