/*
 * Moves the rule definitions management permission under the roles management permission and saves
 * it. When the rule definitions permission is absent, the seeder returns without editing or
 * committing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RemoveRuleActionManagementPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            //find id of existing parent Management permission
            var parentManagement = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToRoles);

            //find child permissions
            var RuleActionsAdministrationPermission = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToManagementRuleDefinitions)).Data.FirstOrDefault();

            // Returning here skips the commit, so a store without this permission is left
            // unchanged.
            if (RuleActionsAdministrationPermission == null)
                return;

            RuleActionsAdministrationPermission.ParentId = parentManagement;
            await context.Permissions.EditAsync(RuleActionsAdministrationPermission);
            await context.CommitAsync();
        }
    }
}
