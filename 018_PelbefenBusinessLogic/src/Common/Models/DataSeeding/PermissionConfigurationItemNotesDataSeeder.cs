/*
 * Adds the CI notes preview and edit permissions under the full CMDB permission using
 * Permission.CreateSystem, commits them, and grants the same codes to the admin role. The grant
 * depends on the count the commit returns.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PermissionConfigurationItemNotesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // If no CMDB permission exists, parentId.Value throws InvalidOperationException, so
            // nothing is staged in that case.
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToCMDB);

            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.PossibilityToPreviewCINotes, parentId.Value, context.DralaDexId));
            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.PossibilityToPreviewCINotes, parentId.Value, context.DralaDexId));
            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.PossibilityToPreviewCINotes, parentId.Value, context.DralaDexId));
            await context.Permissions.AddAsync(Permission.CreateSystem(PermissionCode.PossibilityToEditCINotes, parentId.Value, context.DralaDexId));

            var doneCnt = await context.CommitAsync();

            // Only a commit that reports saved rows, with a count above zero, leads to the admin
            // grant. If nothing was written, the roles are left as they are.
            if (doneCnt > 0)
            {
                await MissingRolePermissionsService.AddForAdminRole(context, [
                    (int)PermissionCode.PossibilityToPreviewCINotes,
                    (int)PermissionCode.PossibilityToPreviewCINotes,
                    (int)PermissionCode.PossibilityToPreviewCINotes,
                    (int)PermissionCode.PossibilityToEditCINotes,
                    ]);
            }
        }
    }
}
