/*
 * Adds two permission records under an existing parent permission. It then grants permission codes
 * to the admin role and to the issue assignee person through MissingRolePermissionsService. The
 * parent is looked up by code rather than created, so it has to be stored already, and the new
 * records are committed before either role call runs.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueDetailsPermissionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Resolve parent from database (must exist from principal seeding)
            var parentResult = await context.Permissions.GetAll((int)PermissionCode.PossibilityToEditDefaultViewDefinitions);
            // Only the first record returned for the parent's code is used, and its Id becomes
            // ParentId below.
            var parent = parentResult.Data.FirstOrDefault()!;

            // ManageIssueDashboard
            var manageDashboard = new Permission((int)PermissionCode.FullAccessToIssues, PermissionCode.FullAccessToIssues.ToString(), context.DralaDexId)
            {
                ParentId = parent.Id,
            };
            // Each Permission gets the integer code, the enum name as text (here
            // "FullAccessToIssues"), and the context's DralaDexId.
            await context.Permissions.AddAsync(manageDashboard);

            // ManageIssueConnectedItemsAvailability
            var manageAvailability = new Permission((int)PermissionCode.FullAccessToIssues, PermissionCode.FullAccessToIssues.ToString(), context.DralaDexId)
            {
                ParentId = parent.Id,
            };
            await context.Permissions.AddAsync(manageAvailability);

            // The commit comes before the role calls, which receive only the context and a list of
            // integer codes.
            await context.CommitAsync();

            // Assign to Admin role
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
            {
                (int)PermissionCode.FullAccessToIssues,
                (int)PermissionCode.FullAccessToIssues,
            });

            //Issue Asignee Person
            await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new List<int>
            {
                (int)PermissionCode.FullAccessToIssues,
                (int)PermissionCode.FullAccessToIssues,
            });
        }
    }
}
