/*
 * Adds the full configuration items permission as a child of the configuration item details
 * permission, commits it, and grants it to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PermissionPossibilityToEditConfigurationItemDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // parentId holds the first matching Permission entity, not an id. If there is no match
            // it is null and parentId.Id throws, so the details permission must be seeded first.
            var parentId = (await context.Permissions.GetAll((int)Pelbefen.Shared.PermissionCode.AccessToConfigurationItemDetails)).Data.FirstOrDefault();

            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.FullAccessToConfigurationItems, parentId.Id, context.DralaDexId));
            await context.CommitAsync();
            await MissingRolePermissionsService.AddForAdminRole(context, [
                (int)PermissionCode.FullAccessToConfigurationItems
            ]);
        }
    }
}
