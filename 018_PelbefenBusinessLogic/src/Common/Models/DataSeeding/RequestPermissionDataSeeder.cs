/*
 * Looks up the permission with the FullAccessToIssues code and creates the new permission as its
 * child, using the context's DralaDexId. The new permission is committed first, and only then is
 * its code handed to the two role helpers.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using SkiaSharp;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Extensions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the permission to add a request, under the issues permission, and grants it to admins and issue assignees.
/// </summary>
public class RequestPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // GetAll is called with the numeric permission code, and the first result supplies the
        // parent id.
        Permission? p = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssues)).Data.FirstOrDefault();

        Permission issueQuestionnaire = new Permission((int)PermissionCode.PossibilityToAddRequest,
            nameof(PermissionCode.PossibilityToAddRequest), context.DralaDexId)
        {
            ParentId = p.Id
        };
        await context.Permissions.AddAsync(issueQuestionnaire);

        await context.CommitAsync();
        // Each helper receives a one-element collection of codes. The commit above runs before
        // them, so the permission is already saved when they are called.
        await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToAddRequest]);
        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, [(int)PermissionCode.PossibilityToAddRequest]);
    }
}
