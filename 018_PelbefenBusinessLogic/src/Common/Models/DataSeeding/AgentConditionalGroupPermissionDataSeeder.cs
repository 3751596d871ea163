/*
 * Registers four system permissions for agent conditional groups and grants them to the admin
 * role. The ID found for the edit-conditional-group code is passed to each new permission. The
 * permissions are then added and committed, and only after that are their codes handed to
 * MissingRolePermissionsService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AgentConditionalGroupPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {

        // This lookup runs before the list is built, so every new permission gets the ID already
        // stored for this code, not the ID of a permission created here.
        var conditionalGroupID = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PossibilityToEditAgentConditionalGroup);
        var permissions = new List<Permission>()
            {
                Permission.CreateSystem(PermissionCode.AccessToPreviewAgentConditionalGroupsList, conditionalGroupID, context.DralaDexId),
                Permission.CreateSystem(PermissionCode.PossibilityToEditAgentConditionalGroup, conditionalGroupID, context.DralaDexId),

                Permission.CreateSystem(PermissionCode.PossibilityToAddAgentConditionalGroup, conditionalGroupID, context.DralaDexId),
                Permission.CreateSystem(PermissionCode.PossibilityToRemoveAgentConditionalGroup, conditionalGroupID, context.DralaDexId),
            };

        foreach (var permission in permissions)
        {
            await context.Permissions.AddAsync(permission);
        }

        await context.CommitAsync();

        // This runs after CommitAsync, so the permissions are already saved when the admin role
        // receives their codes. Only the four codes from this list are passed.
        await MissingRolePermissionsService.AddForAdminRole(context, permissions.Select(x => x.Code).ToList());
    }
}
