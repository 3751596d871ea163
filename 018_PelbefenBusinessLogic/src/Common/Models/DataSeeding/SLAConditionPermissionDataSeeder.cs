/*
 * Inserts an SLA conditions permission with four child permissions under the existing helpdesk
 * configuration permission, commits it, and then grants all five codes to the admin role. The
 * commit comes before the role grant so the new permissions are already stored when the admin role
 * is updated.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds SLA and Condition permission
    /// </summary>
    public class SLAConditionPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The parent is found by its code. The helpdesk configuration permission must already
            // exist, because its Value is read below without a check.
            var helpdeskConfigurationPermissionId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToHelpdeskConfiguration);

            // The children are attached through the Children collection, so one AddAsync adds the
            // whole subtree of five permissions. Each Name is the enum member's name.
            var helpdeskPermission = new Permission((int)PermissionCode.FullAccessToSLAConditions, PermissionCode.FullAccessToSLAConditions.ToString(), context.DralaDexId)
            {
                ParentId = helpdeskConfigurationPermissionId.Value,
                Children = new List<Permission>()
                {
                    new Permission((int)PermissionCode.AccessToPreviewSLAConditionList, PermissionCode.AccessToPreviewSLAConditionList.ToString(),context.DralaDexId),
                    new Permission((int)PermissionCode.PossibilityToEditSLACondition, PermissionCode.PossibilityToEditSLACondition.ToString(),context.DralaDexId),
                    new Permission((int)PermissionCode.PossibilityToRemoveSLACondition, PermissionCode.PossibilityToRemoveSLACondition.ToString(),context.DralaDexId),
                    new Permission((int)PermissionCode.PossibilityToAddSLACondition, PermissionCode.PossibilityToAddSLACondition.ToString(),context.DralaDexId),
                }
            };

            await context.Permissions.AddAsync(helpdeskPermission);

            await context.CommitAsync();


            // The list repeats every code added above, including the parent.
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>()
            {
                (int)PermissionCode.FullAccessToSLAConditions,
                (int)PermissionCode.AccessToPreviewSLAConditionList,
                (int)PermissionCode.PossibilityToEditSLACondition,
                (int)PermissionCode.PossibilityToRemoveSLACondition,
                (int)PermissionCode.PossibilityToAddSLACondition,
            });
        }
    }
}
