/*
 * Adds a FullAccessToPersonDetailsActions permission beneath the existing FullAccessToPersons
 * permission, with PossibilityToLogoutPerson as its single child. It commits them and then grants
 * the logout permission to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonLogoutPermissionDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The ! only silences the compiler. If no FullAccessToPersons row exists,
            // basePermission is null, and reading its Id on the next line throws a
            // NullReferenceException before anything is added.
            var basePermission = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToPersons)).Data.FirstOrDefault()!;
            var parent = new Permission((int)PermissionCode.FullAccessToPersonDetailsActions, PermissionCode.FullAccessToPersonDetailsActions.ToString(), context.DralaDexId) { ParentId = basePermission.Id,
                                                                                                                                                                Children = [
                                                                                                                                                                    new Permission((int)PermissionCode.PossibilityToLogoutPerson, PermissionCode.PossibilityToLogoutPerson.ToString(), context.DralaDexId)
                                                                                                                                                                ] };
            await context.Permissions.AddAsync(parent);
            await context.CommitAsync();

            // Runs after the commit and passes only the child's code, not the parent's.
            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToLogoutPerson]);
        }
    }
}
