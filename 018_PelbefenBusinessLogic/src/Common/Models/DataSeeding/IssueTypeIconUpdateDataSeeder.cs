/*
 * Sets a Font Awesome class string as the icon for six issue type codes through the issue type
 * repository's SetIcon. Problem and Change are included, and those two codes are not created by
 * the standard four-type seeder.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Updates icons for issue types.
/// </summary>
public class IssueTypeIconUpdateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.IssueTypeRepository.SetIcon(IssueTypeCode.Incident, "fa-light fa-user-headset");
        await context.IssueTypeRepository.SetIcon(IssueTypeCode.Request, "fa-light fa-file");
        await context.IssueTypeRepository.SetIcon(IssueTypeCode.Task, "fa-light fa-list-check");
        await context.IssueTypeRepository.SetIcon(IssueTypeCode.Reservation, "fa-light fa-calendar");
        await context.IssueTypeRepository.SetIcon(IssueTypeCode.Problem, "fa-light fa-circle-exclamation");
        await context.IssueTypeRepository.SetIcon(IssueTypeCode.Change, "fa-light fa-question");
    }
}
