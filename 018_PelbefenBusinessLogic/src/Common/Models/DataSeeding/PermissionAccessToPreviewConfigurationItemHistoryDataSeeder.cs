/*
 * Adds the configuration item history preview permission under the full CMDB permission, using
 * Permission.CreateSystem, and grants it to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PermissionAccessToPreviewConfigurationItemHistoryDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // If the CMDB permission is missing, parentId.Value throws InvalidOperationException
            // and nothing is added.
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToCMDB);

            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.AccessToPreviewConfigurationItemHistory, parentId.Value, context.DralaDexId));
            var doneCnt = await context.CommitAsync();

            // CommitAsync returns a count, and the admin role is extended only when that count is
            // above zero. A commit that saved nothing grants nothing.
            if (doneCnt > 0)
            {
                await MissingRolePermissionsService.AddForAdminRole(context, [
                    (int)PermissionCode.AccessToPreviewConfigurationItemHistory
                ]);
            }
        }
    }
}
