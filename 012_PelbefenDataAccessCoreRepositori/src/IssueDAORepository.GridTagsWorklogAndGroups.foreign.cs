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

        #region Private

        private async Task LoadTagsAsync(bool withTags, List<string> visibleColumns, List<IssueGridInlineDto> entities)
        {
            // Tags load when the caller asks for them even if the column is hidden.
            if (withTags || visibleColumns.Contains("Tags"))
            {
                var issueIds = entities.Select(x => x.Id);
                // One query fetches tags for the whole page instead of one per issue; the issue id
                // list is translated into an IN filter.
                var tags = await _context.IssueTags.Where(x => issueIds.Contains(x.IssueId)).Select(x => new { x.IssueId, x.TagId, TagName = x.Tag.Title, x.Tag.Color }).ToListAsync();
                entities.ForEach(issue =>
                {
                    // Issues without tags get an empty list, not null.
                    issue.Tags = tags.Where(y => y.IssueId == issue.Id).Select(e => new KeyValuePair<Guid, (string, string)>(e.TagId, (e.TagName, e.Color))).ToList();
                });
            }
        }
        private async Task LoadWorklogTimeAsync(bool withWorkLog, List<string> visibleColumns, List<IssueGridInlineDto> entities)
        {
            if (withWorkLog || visibleColumns.Contains(WORKLOG_TIME))
            {
                var issueIds = entities.Select(x => x.Id);
                // Summing is grouped in the database, so only one row per issue with worklogs
                // comes back.
                var worklogs = await _context.IssueWorkLogs
                    .Where(x => issueIds.Contains(x.IssueId))
                    .GroupBy(x => x.IssueId)
                    .Select(g => new { IssueId = g.Key, WorkLogTime = g.Sum(s => s.WorkTime) })
                    .ToListAsync();
                var worklogsDict = worklogs.ToDictionary(x => x.IssueId, x => x.WorkLogTime);
                entities.ForEach(issue =>
                {
                    // Issues with no worklog rows, or whose summed work time is zero or negative,
                    // get null rather than 0, so the grid shows an empty cell; a positive sum is
                    // cast to int.
                    issue.WorklogTime = (worklogsDict.TryGetValue(issue.Id, out var time)) ? (time > 0) ? (int)time : null : null;
                });
            }
        }
        private async Task GetAssigneeGroupNameAndReporterUserGroupNameAsync(List<string> visibleColumns, List<IssueGridInlineDto> entities)
        {
            var userGroupIds = new List<Guid>();
            if (visibleColumns.Contains(REPORTER_USER_GROUP))
                userGroupIds.AddRange(entities.Where(x => x.ReporterUserGroupId.HasValue).Select(x => x.ReporterUserGroupId.Value));
            if (visibleColumns.Contains(ASSIGNEE_GROUP_NAME_ATTRIBUTE_NAME))
                userGroupIds.AddRange(entities.Where(x => x.AssigneeGroupId.HasValue).Select(x => x.AssigneeGroupId.Value));

            // When neither group column is visible or no issue has a group id, the query is
            // skipped and both group name properties are left untouched.
            if (userGroupIds.Any())
            {
                var distinctUserGroupIds = userGroupIds.Distinct();
                // DisplayName is preferred and Name is the fallback when it is null.
                var userGropsDict = (await _context.UserGroup.Where(x => distinctUserGroupIds.Contains(x.Id))
                    .Select(x => new { x.Id, Name = x.DisplayName ?? x.Name })
                    .ToListAsync()).ToDictionary(x => x.Id, x => x.Name);
                entities.ForEach(issue =>
                {
                    // Both names come from one lookup, so a group that is both reporter and
                    // assignee group is fetched once; an id whose column was not requested can
                    // still match if the other column requested that same group.
                    issue.ReporterUserGroup = (issue.ReporterUserGroupId.HasValue && userGropsDict.TryGetValue(issue.ReporterUserGroupId.Value, out var userGrpN)) ? userGrpN : null;
                    issue.AssigneeGroupName = (issue.AssigneeGroupId.HasValue && userGropsDict.TryGetValue(issue.AssigneeGroupId.Value, out var assigneeGrpN)) ? assigneeGrpN : null;
                });
        #endregion
            }
        }
    }
}
