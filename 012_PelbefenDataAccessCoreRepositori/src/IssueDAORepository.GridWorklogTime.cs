/*
 * Fills in the total logged work time for each issue grid row. When the flag is set, one grouped
 * database query sums work time per issue, and the totals are then copied onto the matching rows
 * in memory.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Tags;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Text.Json;
using Issue = Pelbefen.Domain.Entities.HelpDdesk.Issue;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        private async Task LoadWorklogTimeAsync(bool withWorkLog, List<IssueGridInlineDto> entities)
        {
            if (withWorkLog)
            {
                // These ids feed a Contains filter, which EF Core sends as one query for every row
                // rather than one query per issue.
                var issueIds = entities.Select(x => x.Id);
                var worklogs = await _context.IssueWorkLogs
                    .Where(x => issueIds.Contains(x.IssueId))
                    .GroupBy(x => x.IssueId)
                    .Select(g => new { IssueId = g.Key, WorkLogTime = g.Sum(s => s.WorkTime) })
                    .ToListAsync();
                // Grouping by IssueId makes each key unique, so ToDictionary cannot hit a
                // duplicate key.
                var worklogsDict = worklogs.ToDictionary(x => x.IssueId, x => x.WorkLogTime);
                entities.ForEach(issue =>
                {
                    // Totals of 30 and 15 give 45; an issue with no worklogs or a total of zero or
                    // less gets null.
                    issue.WorkLogTime = (worklogsDict.TryGetValue(issue.Id, out var time)) ? (time > 0) ? (int)time : null : null;
                });
            }
        }
    }
}
