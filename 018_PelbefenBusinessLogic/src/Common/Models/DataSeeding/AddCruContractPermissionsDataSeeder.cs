/*
 * Creates a FullAccessToCRUContracts system permission under the existing
 * FullAccessToManageDocument permission, then four more system permissions with the new one as
 * their parent. After one commit it passes five permission codes to MissingRolePermissionsService
 * for the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddCruContractPermissionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only the Id of the looked-up permission is kept. It becomes the parent of the new
            // top permission.
            var parentCode = (await context.Permissions.GetPermissionByCode((int)PermissionCode.FullAccessToManageDocument)).Id;
            var cruContractFullAcc = Permission.CreateSystem(PermissionCode.FullAccessToCRUContracts, parentCode, context.DralaDexId);
            // The Id is set here, before the child list is built, so every child's parent
            // reference carries this exact value.
            cruContractFullAcc.Id = Guid.NewGuid();
            await context.Permissions.AddAsync(cruContractFullAcc);

            var permissions = new List<Permission>(4)
            {
                Permission.CreateSystem(PermissionCode.PossibilityToPublishCRUContract, cruContractFullAcc.Id, context.DralaDexId),
                Permission.CreateSystem(PermissionCode.FullAccessToCRUContracts, cruContractFullAcc.Id, context.DralaDexId),
                Permission.CreateSystem(PermissionCode.FullAccessToCRUContracts, cruContractFullAcc.Id, context.DralaDexId),
                Permission.CreateSystem(PermissionCode.PossibilityToEditDraftCRUContract, cruContractFullAcc.Id, context.DralaDexId)
            };
            foreach (var permission in permissions)
            {
                await context.Permissions.AddAsync(permission);
            }

            // The commit comes before the MissingRolePermissionsService call, so the permissions
            // added above are saved first.
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>(5)
            {
                (int)PermissionCode.FullAccessToCRUContracts,
                (int)PermissionCode.PossibilityToPublishCRUContract,
                (int)PermissionCode.FullAccessToCRUContracts,
                (int)PermissionCode.FullAccessToCRUContracts,
                (int)PermissionCode.PossibilityToEditDraftCRUContract
            });
        }
    }
}
