/*
 * Adds the issue approval list preview permission under the full access to issues permission. It
 * commits the permission, then grants it to the admin role and to issue assignee persons.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueApprovalPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Expects the full access to issues permission to exist, since its Id is read from
            // FirstOrDefault without a null check.
            Permission umIssueAprovalspermission = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssues)).Data.FirstOrDefault();
            var viewStaffArea = new Permission((int)PermissionCode.AccessToPreviewIssueApprovalList, PermissionCode.AccessToPreviewIssueApprovalList.ToString(), context.DralaDexId)
            {
                ParentId = umIssueAprovalspermission.Id
            };

            await context.Permissions.AddAsync(viewStaffArea);
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.AccessToPreviewIssueApprovalList });
			// Also grants the same permission code to issue assignee persons, after the admin
			// grant.
			await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new List<int> { (int)PermissionCode.AccessToPreviewIssueApprovalList });
		}
    }
}
