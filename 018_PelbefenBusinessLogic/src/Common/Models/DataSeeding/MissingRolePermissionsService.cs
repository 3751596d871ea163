/*
 * Grants permissions, given as codes, to roles: the admin role, every service desk agent role, or
 * the issue assignee role. Each entry point finds its roles among all roles and hands each one to
 * AddForRole. AddForRole adds a RolePermission for each code that is found and not yet held, then
 * edits the role and commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class MissingRolePermissionsService
{
 public static async Task AddForAdminRole(DAOContext context, List<int> permissionCodes)
 {
  var adminRole = (await context.Roles.GetAllAsync()).Data
   .FirstOrDefault(x => x.SystemCode == SystemTypeCode.Admin_Role);

  await AddForRole(context, permissionCodes, adminRole);
 }

 public static async Task AddForAgentRoles(DAOContext context, List<int> permissionCodes)
 {
  // Roles are chosen by the IsAgentServiceDesk flag; each gets its own commit, and no commit is
  // made when no role has the flag.
  var adminRole = (await context.Roles.GetAllAsync()).Data.Where(x => x.IsAgentServiceDesk)
   .ToList();

  foreach (var role in adminRole)
   await AddForRole(context, permissionCodes, role);
 }

 public static async Task AddForIssueAsigneePerson(DAOContext context, List<int> permissionCodes)
 {
  var adminRole = (await context.Roles.GetAllAsync()).Data
   .FirstOrDefault(x => x.SystemCode == SystemTypeCode.IssueAssigneePerson_Role);

  await AddForRole(context, permissionCodes, adminRole);
 }

 /// <summary>
 /// role must not be null once any code is found, since role.Id is read for each found permission.
 /// </summary>
 private static async Task AddForRole(DAOContext context, List<int> permissionCodes, Domain.Entities.Roles.Role role)
 {
  foreach (var item in permissionCodes.Distinct())
  {
   var permission = await context.Permissions.GetAll(item);
   var p = permission.Data.FirstOrDefault();
   if (p != null)
    if (!await context.Roles.ExistsWithPermission(role.Id, p.Id))
     role.RolePermissions.Add(new()
     {
      PermissionId = p.Id,
      DralaDexId = context.DralaDexId,
      RoleId = role.Id
     });
  }

  await context.Roles.EditAsync(role);
  await context.CommitAsync();
 }
}
