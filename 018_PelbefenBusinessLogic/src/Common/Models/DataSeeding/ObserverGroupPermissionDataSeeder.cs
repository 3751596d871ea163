/*
 * Adds a permission for removing an issue's observer-group assignment under the full-issue-access
 * permission, then grants it to the admin role and to the issue assignee.
 */
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ObserverGroupPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The first permission with the full-access code becomes the parent. The seeder relies on
        // it existing, because its Id is read without a null check.
        var issueGroup = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssues))
            .Data.FirstOrDefault();

        var permission504 = new Domain.Entities.Permissions.Permission(
            (int)PermissionCode.PossibilityToRemoveIssueObserverGroupAssignment,
            Shared.PermissionCode.PossibilityToRemoveIssueObserverGroupAssignment.ToString(),
            context.DralaDexId,
            null)
        {
            ParentId = issueGroup.Id
        };

        await context.Permissions.AddAsync(permission504);

        // The new permission is committed first. Only after that are the two role helpers given
        // its code.
        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.PossibilityToRemoveIssueObserverGroupAssignment });
        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new List<int> { (int)PermissionCode.PossibilityToRemoveIssueObserverGroupAssignment });
    }
}
