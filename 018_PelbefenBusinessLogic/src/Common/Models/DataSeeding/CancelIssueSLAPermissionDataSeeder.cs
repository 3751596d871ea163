/*
 * Creates the permission to cancel an issue SLA as a child of the full-access-to-issues permission
 * and saves it. It then grants that permission to the admin role and to the issue assignee person.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Dodanie uprawnień do SLA 
    /// </summary>
    public class CancelIssueSLAPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var slasPageCodes = await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssues);
            // The first permission returned for that code becomes the parent, so the query is
            // expected to return at least one.
            var slasPagePermission = slasPageCodes.Data!.FirstOrDefault();
            var cancelIssuePermission = new Permission((int)PermissionCode.PossibilityToCancelIssueSLA, PermissionCode.PossibilityToCancelIssueSLA.ToString(), context.DralaDexId)
            {
                ParentId = slasPagePermission.Id
            };

            await context.Permissions.AddAsync(cancelIssuePermission);
            // Saving before the grant calls stores the permission before the role services receive
            // its code.
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(
                context,
                [(int)PermissionCode.PossibilityToCancelIssueSLA]);

            await MissingRolePermissionsService.AddForIssueAsigneePerson(
                context,
                [(int)PermissionCode.PossibilityToCancelIssueSLA]);
        }
    }
}
