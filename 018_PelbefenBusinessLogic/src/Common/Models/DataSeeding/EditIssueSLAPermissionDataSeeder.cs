/*
 * Adds the PossibilityToEditIssueSLA permission as a child of PossibilityToEditIssue. It then
 * grants the new permission to the admin role and to the issue assignee. The new permission is
 * committed before the role grants run.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EditIssueSLAPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var parentCode = await context.Permissions.GetAll((int)PermissionCode.PossibilityToEditIssue);
            // The PossibilityToEditIssue permission must already exist, because its Id becomes the
            // new permission's ParentId. Only the first result is used.
            var parent = parentCode.Data.FirstOrDefault();
            var slaPermission = new Permission((int)PermissionCode.PossibilityToEditIssueSLA, PermissionCode.PossibilityToEditIssueSLA.ToString(), context.DralaDexId, null)
            {
                ParentId = parent.Id
            };
            await context.Permissions.AddAsync(slaPermission);
            // The commit comes first so that the permission is saved before the role grant helpers
            // run.
            await context.CommitAsync();
            // The same single permission code goes to both grants. The admin role is granted
            // first, then the issue assignee.
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.PossibilityToEditIssueSLA });
            await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new List<int> { (int)PermissionCode.PossibilityToEditIssueSLA });
        }
    }
}
