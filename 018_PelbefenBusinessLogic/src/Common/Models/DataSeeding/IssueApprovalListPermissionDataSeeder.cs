/*
 * Adds the permission for previewing the issue approval list as a child of the full help desk
 * access permission. It then grants the new permission to the admin role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueApprovalListPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Expects the full help desk permission to exist, because .Id is read from the
            // FirstOrDefault result without a null check.
            Permission stafPermission = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToHelpDesk)).Data.FirstOrDefault();
            var viewStaffArea = new Permission((int)PermissionCode.AccessToPreviewIssueApprovalList, PermissionCode.AccessToPreviewIssueApprovalList.ToString(), context.DralaDexId)
            {
                ParentId = stafPermission.Id
            };

            await context.Permissions.AddAsync(viewStaffArea);
            await context.CommitAsync();

            // Runs after the commit, so the permission row is already stored when the admin role
            // is linked to it.
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.AccessToPreviewIssueApprovalList });
        }
    }
}
