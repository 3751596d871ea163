/*
 * Adds a PossibilityToEditDraftCRUContract system permission under the existing
 * FullAccessToCRUContracts permission and commits it. It then passes that one code to
 * MissingRolePermissionsService for the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddCruContractPermissionsDataSeeder2 : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The parent is found by its code cast to int, and only its Id is used.
            var parentCode = (await context.Permissions.GetPermissionByCode((int)PermissionCode.FullAccessToCRUContracts)).Id;

            var permissions = new List<Permission>(1)
            {
                Permission.CreateSystem(PermissionCode.PossibilityToEditDraftCRUContract, parentCode, context.DralaDexId)
            };
            
            foreach (var permission in permissions)
            {
                await context.Permissions.AddAsync(permission);
            }

            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>(1) { (int)PermissionCode.PossibilityToEditDraftCRUContract });
        }
    }
}
