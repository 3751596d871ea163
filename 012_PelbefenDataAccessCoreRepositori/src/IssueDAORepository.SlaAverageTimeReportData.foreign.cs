using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Globalization;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Kendo.Mvc.UI;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.Reports.ReportData;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        public async Task<DataAccessResult<IssueSLAAverageTimeDataDto>> GetSLAAverageTimeReportData(DataQuery dataQuery, Guid? userId, bool myIssues, int aggregate)
        {
            // Holds the ids of the user groups the user belongs to, despite the variable name. It
            // is null when there is no user, just like the subordinate list.
            List<Guid>? userPersonIds = userId == null ? null : (await _context.UserGroup.Where(x => x.UserGroupMember.Any(c => c.PersonId == userId)).Select(x => x.Id).ToListAsync());
            Dictionary<Guid, List<Guid>>? subordinates = userId == null ? null : await new OrganizationPersonDAORepository(_context, mapper).GetAllManagerSubordinateDictionary([userId.GetValueOrDefault()]);
            // The subordinate lookup is keyed by the requested manager, so the map holds an entry
            // for userId. The manager is then removed so that only subordinates remain.
            List<Guid>? allowedSubordinatePersonIds = subordinates == null ? null : subordinates[userId.GetValueOrDefault()];
            if (userId != null)
                allowedSubordinatePersonIds.Remove(userId.GetValueOrDefault());

            var attributes = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();

            var query = GetEntityRepository().Where(x => !x.IsTemplate);

            var dataFilter = new DataFilterBuilder<IssueEF>().AddAttributesFilterAndSortHandlers(attributes, _context)
                                                             .AddIssueAssetAttributesFilterHandlers()
                                                             .AddHorizonAttribiutesFilterHandlers();
            // Both filters are registered on the builder before it is applied to the request, so
            // they must come before BuildAndApply.
            ApplyDataSourceRequestFilter(dataFilter, dataQuery);
            ApplyHorizonFilter(dataFilter, userId, userPersonIds, allowedSubordinatePersonIds);
            dataFilter.BuildAndApply(dataQuery.DataSourceRequest);
            // The request filters go onto the template-free query first. The "only my tickets"
            // condition is then added on top.
            query = query.ApplyDataQuery(dataQuery);
            if (myIssues == true)
                query = query.Where(c => c.AuthorId == userId || c.ReporterId == userId);

            var sla = query
                .Where(x => x.IssueSLA.Where(x => x.SLAStatus == (int)IssueSLAStatus.Finished).Any())
                .Select(x => new
                {
                    SLAResponseTime = x.IssueSLA.Any(x => x.SLAStatus == (int)Pelbefen.Shared.IssueSLAStatus.Finished && (int)x.SLADefinition.SLAAction == (int)Pelbefen.Shared.SLAAction.Response)
                        ? (int?)x.IssueSLA
                            .Where(x => x.SLAStatus == (int)Pelbefen.Shared.IssueSLAStatus.Finished && (int)x.SLADefinition.SLAAction == (int)Pelbefen.Shared.SLAAction.Response)
                            .OrderByDescending(y => y.StartDate)
                            .FirstOrDefault().ElapsedTimeInSeconds
                        : null,
                    SLAResolutionTime = x.IssueSLA.Any(x => x.SLAStatus == (int)Pelbefen.Shared.IssueSLAStatus.Finished && (int)x.SLADefinition.SLAAction == (int)Pelbefen.Shared.SLAAction.Resolution)
                        ? (int?)x.IssueSLA
                            .Where(x => x.SLAStatus == (int)Pelbefen.Shared.IssueSLAStatus.Finished && (int)x.SLADefinition.SLAAction == (int)Pelbefen.Shared.SLAAction.Resolution)
                            .OrderByDescending(y => y.StartDate)
                            .FirstOrDefault().ElapsedTimeInSeconds
                        : null,
                    IssueCategory = x.IssueCategoryId != null ? x.IssueCategory.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text : "-",
                    AssigneeGroup = x.AssigneeGroupId != null ? x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name : "-",
                    IssuePriority = x.IssuePriorityId != null ? x.IssuePriority.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text : "-",
                    IssueImpact = x.IssueImpactId != null ? x.IssueImpact.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text : "-",
                    IssuePriorityWeight = x.IssuePriorityId != null ? x.IssuePriority.Weight : (int?)0,
                    IssueImpactWeight = x.IssueImpactId != null ? x.IssueImpact.Weight : (int?)0,
                    AssigneePerson = x.IssueRelationIssue.Where(y => y.PersonId != null && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(y => y.Person.FirstName + " " + y.Person.LastName + " (" + y.Person.UserIdentity.FirstOrDefault().UserLogin.FirstOrDefault().Username + ")"),
                    CreatedDate = x.CreatedDate
                });

            Dictionary<string, double> avgResolutionTimeData = new Dictionary<string, double>();
            Dictionary<string, double> avgResponseTimeData = new Dictionary<string, double>();

            // Aggregate values: 0 day, 1 ISO week, 2 month, 3 quarter, 4 year, 5 category, 6
            // assignee person, 7 assignee group, 8 priority, 9 impact. Any other value gives an
            // empty report.
            switch (aggregate)
            {
                case 0:
                    // Response and resolution are averaged separately over the issues that have
                    // each value. Their counts per group can differ.
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).ToString("yyyy-MM-dd")).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).ToString("yyyy-MM-dd")).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
                case 1:
                    CultureInfo currCult = CultureInfo.CurrentCulture;
                    Calendar calen = currCult.Calendar;
                    // Weeks follow the ISO-style rule of Monday start and first four-day week,
                    // while the year comes from the calendar. So 30 Dec 2024 keys as "2024W1", and
                    // the year and week can disagree near New Year.
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync()).GroupBy(x => calen.GetYear((DateTime)x.CreatedDate) + "W" + calen.GetWeekOfYear((DateTime)x.CreatedDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday))
                        .Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync()).GroupBy(x => calen.GetYear((DateTime)x.CreatedDate) + "W" + calen.GetWeekOfYear((DateTime)x.CreatedDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday))
                        .Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
                case 2:
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).ToString("yyyy-MM")).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).ToString("yyyy-MM")).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
                case 3:
                    // Month 1-3 gives quarter 1 and month 10-12 gives quarter 4, so March 2024
                    // becomes "2024Q1". A missing date yields 0, but the cast to DateTime in the
                    // same key runs first and needs a value.
                    Func<DateTime?, int> GetQuarter = d => !d.HasValue ? 0 : (d.GetValueOrDefault().Month - 1) / 3 + 1;
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).Year.ToString() + "Q" + GetQuarter(x.CreatedDate))
                        .Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).Year.ToString() + "Q" + GetQuarter(x.CreatedDate))
                        .Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
                case 4:
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).Year.ToString())
                        .Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync()).GroupBy(x => ((DateTime)x.CreatedDate).Year.ToString())
                        .Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);

                    break;
                case 5:
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync()).GroupBy(x => x.IssueCategory).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync()).GroupBy(x => x.IssueCategory).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
                case 6:
                    var resolutionIssues = await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync();
                    var responseIssues = await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync();
                    List<KeyValuePair<string, double>> resolutionPerson = new List<KeyValuePair<string, double>>();
                    List<KeyValuePair<string, double>> responePerson = new List<KeyValuePair<string, double>>();
                    // Each issue adds one entry per assignee through AssignAssigneePerson. An
                    // issue with several assignees therefore counts toward each of them.
                    resolutionIssues.ForEach(x => AssignAssigneePerson(x.AssigneePerson, resolutionPerson, x.SLAResolutionTime));
                    responseIssues.ForEach(x => AssignAssigneePerson(x.AssigneePerson, responePerson, x.SLAResponseTime));

                    // The list is sorted by key before grouping so the dictionary receives names
                    // in alphabetical order. The grouping then averages the seconds per person.
                    avgResolutionTimeData = resolutionPerson.OrderBy(x => x.Key).GroupBy(x => x.Key).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = responePerson.OrderBy(x => x.Key).GroupBy(x => x.Key).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
                case 7:
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).ToListAsync()).GroupBy(x => x.AssigneeGroup).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).ToListAsync()).GroupBy(x => x.AssigneeGroup).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
                case 8:
                    // Sorting by priority weight in the query means groups are created, and the
                    // dictionary filled, in weight order. Grouping is by the translated name, so
                    // two priorities with the same name merge.
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).OrderBy(x => x.IssuePriorityWeight).ToListAsync()).GroupBy(x => x.IssuePriority).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).OrderBy(x => x.IssuePriorityWeight).ToListAsync()).GroupBy(x => x.IssuePriority).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;

                case 9:
                    // Impact works like priority: rows are ordered by weight so the groups come
                    // out in weight order, and they are grouped by the translated name.
                    avgResolutionTimeData = (await sla.Where(x => x.SLAResolutionTime.HasValue).OrderBy(x => x.IssueImpactWeight).ToListAsync()).GroupBy(x => x.IssueImpact).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResolutionTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    avgResponseTimeData = (await sla.Where(x => x.SLAResponseTime.HasValue).OrderBy(x => x.IssueImpactWeight).ToListAsync()).GroupBy(x => x.IssueImpact).Select(g => new { Group = g.Key, AvgTime = g.Average(x => x.SLAResponseTime.Value) }).ToDictionary(x => x.Group, x => x.AvgTime);
                    break;
            }

            // This merges the two averages into one row per group key. A group present in only one
            // of the maps leaves the other time unset.
            Dictionary<string, IssueSLAAverageTimeDataDto> data = new Dictionary<string, IssueSLAAverageTimeDataDto>();
            foreach (var item in avgResolutionTimeData)
            {
                data.Add(item.Key.ToString(), new IssueSLAAverageTimeDataDto
                {
                    Group = item.Key.ToString(),
                    AvgTimeInResolution = Math.Round(item.Value / 60, 2)
                });
            }

            foreach (var item in avgResponseTimeData)
            {
                // Resolution rows were added first, so here a matching group only gets its
                // response time filled in. Otherwise a response-only row is created.
                if (data.Any(x => x.Key == item.Key.ToString()))
                    data.FirstOrDefault(x => x.Key == item.Key.ToString()).Value.AvgTimeInResponse = Math.Round(item.Value / 60, 2);
                else
                    data.Add(item.Key.ToString(), new IssueSLAAverageTimeDataDto
                    {
                        Group = item.Key.ToString(),
                        AvgTimeInResponse = Math.Round(item.Value / 60, 2)
                    });
            }

            var dataAccessResult = new DataAccessResult<IssueSLAAverageTimeDataDto>(data.Select(x => x.Value).ToList());
            // The total count is set to 0 rather than to the number of groups returned.
            dataAccessResult.SetTotalCount(0);
            return dataAccessResult;
        }
    }
}
