/*
 * Adds the person duty permission tree under the existing full settings permission, saves it, and
 * then gives the admin role a list of permission codes.
 */
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonDutyPermissionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var permissionResult = await context.Permissions.GetAll((int)PermissionCode.FullAccessToSettings);

            // FirstOrDefault yields null when no full settings permission is returned, and
            // permission.Id below would then throw, so that permission must already exist.
            var permission = permissionResult.Data.FirstOrDefault();

            // The parent node and its four children are built as one object graph and added with a
            // single AddAsync call.
            Permission model = new(
                (int)PermissionCode.FullAccessToPersonDuty,
                PermissionCode.FullAccessToPersonDuty.ToString(),
                context.DralaDexId)
            {
                ParentId = permission.Id,
                Children = new List<Permission>()
                {
                    new((int)PermissionCode.AccessToPreviewPersonDutyList,
                        PermissionCode.AccessToPreviewPersonDutyList.ToString(),
                        context.DralaDexId),
                    new((int)PermissionCode.PossibilityToAddPersonDuty,
                        PermissionCode.PossibilityToAddPersonDuty.ToString(),
                        context.DralaDexId),
                    new((int)PermissionCode.PossibilityToEditPersonDuty,
                        PermissionCode.PossibilityToEditPersonDuty.ToString(),
                        context.DralaDexId),
                    new((int)PermissionCode.PossibilityToRemovePersonDuty,
                        PermissionCode.PossibilityToRemovePersonDuty.ToString(),
                        context.DralaDexId),
                }
            };

            await context.Permissions.AddAsync(model);
            // The commit comes before the admin role update, so the new permission rows are
            // already saved when the role service runs.
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context,
                new List<int>() { 849 /*ManageDuties*/, 850 /*ViewDuties*/, 851 /*AddDuty*/, 852 /*EditDuty*/, 853 /*DeleteDuty*/});
        }
    }
}
