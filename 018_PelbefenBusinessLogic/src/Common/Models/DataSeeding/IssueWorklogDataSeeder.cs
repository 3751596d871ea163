/*
 * Fills in missing worklog stop times as work date plus work time in minutes, then commits all
 * edits at once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class IssueWorklogDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var worklogs = (await context.IssueWorkLogRepository.GetAllAsync(new DataQuery(), null)).Data;
        foreach (var worklog in worklogs)
        {
            // Entries that already have a stop time are skipped. For example, 09:00 with WorkTime
            // 90 gets 10:30.
            if (!worklog.WorkStop.HasValue)
            {
                worklog.WorkStop = worklog.WorkDate.AddMinutes(worklog.WorkTime);
                await context.IssueWorkLogRepository.EditAsync(worklog);
            }
        }

        await context.CommitAsync();
    }
}
