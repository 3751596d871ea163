/*
 * For each issue type returned, the status links are replaced with one link for every issue
 * status. The type is then passed to EditAsync, and all the edits are committed together at the
 * end.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds our issue type statuses.
/// </summary>
public class IssueTypeStatusDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var types = (await context.IssueTypeRepository.GetAllAsync()).Data;
        var statuses = (await context.IssueStatusRepository.GetAllAsync()).Data;

        foreach (var type in types)
        {
            // Assigning a new list discards whatever links the loaded type held. The result is
            // exactly one link per current status, with no duplicates from earlier runs.
            type.IssueTypeStatus = new List<Domain.Entities.HelpDesk.IssueTypeStatus>();
            foreach (var status in statuses)
            {
                type.IssueTypeStatus.Add(new Domain.Entities.HelpDesk.IssueTypeStatus()
                {
                    IssueStatusId = status.Id,
                });
            }

            await context.IssueTypeRepository.EditAsync(type);
        }

        await context.CommitAsync();
    }
}
