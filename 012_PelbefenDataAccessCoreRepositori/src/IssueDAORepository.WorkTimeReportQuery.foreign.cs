using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using LinqKit;
using Pelbefen.DataAccess.Core.Helpers;
using Kendo.Mvc.Extensions;
using Microsoft.Data.SqlClient;
using AutoMapper.Configuration.Conventions;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
    {
        public async Task<DataAccessResult<IssueWorkTimeDataDto>> IssueWorkTimeQueryAsync(Guid? userId, bool myIssues, DataQuery dataQuery, int unitType, int aggregate)
        {
            List<Guid>? excludedUserIds = null;
            List<Guid>? subordinateUserIds = null;
            if (userId.HasValue)
            {
                // This holds the ids of the user groups that have the user as a member. They are
                // passed to the horizon filter as excluded ids.
                var isManager = await _context.UserGroup.Where(x => x.UserGroupMember.Any(x => x.PersonId == userId)).Select(x => x.Id).ToListAsync();

                excludedUserIds = isManager;

                var dictionarySubordinatesUserIds = await new OrganizationPersonDAORepository(_context, mapper).GetAllManagerSubordinateDictionary(new List<Guid> { userId.GetValueOrDefault() });

                subordinateUserIds = dictionarySubordinatesUserIds[userId.GetValueOrDefault()];
                // The user is removed so the list holds only other people under this manager.
                subordinateUserIds.Remove(userId.GetValueOrDefault());
            }

            var attributes = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();

            var query = GetEntityRepository();

            // Template issues are left out before any request filter is applied.
            query = query.Where(x => !x.IsTemplate);

            var filterBuilder = new DataFilterBuilder<IssueEF>()
                .AddAttributesFilterAndSortHandlers(attributes, _context)
                .AddIssueAssetAttributesFilterHandlers()
                .AddHorizonAttribiutesFilterHandlers();

            // Apply a filter with manual action filter handling
            ApplyDataSourceRequestFilter(filterBuilder, dataQuery);


            // Apply required filters to the expression DataFilterBuilder
            ApplyHorizonFilter(filterBuilder, userId, excludedUserIds, subordinateUserIds);

            // Apply filters no expression builder
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // Apply query
            query = query.ApplyDataQuery(dataQuery);

            if (myIssues)
            {
                // Only issues the user authored or reported are kept, and this runs after all
                // visibility and request filters.
                query = query.Where(c => c.AuthorId == userId || c.ReporterId == userId);
            }

            // ToList loads the matching issues and their work logs, so all aggregation below runs
            // in memory. Names are resolved for the context's user language. A missing category,
            // group, priority or impact becomes "-", so all such issues share one bucket.
            var list = query.Select(x => new IssueWorkTimeEntityItem
            {
                IssueCategory = x.IssueCategoryId.HasValue ? (x.IssueCategory.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text) : "-",
                AssigneeGroup = x.AssigneeGroupId.HasValue ? (x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name) : "-",
                IssuePriority = x.IssuePriorityId.HasValue ? (x.IssuePriority.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text) : "-",
                IssueImpact = x.IssueImpactId.HasValue ? (x.IssueImpact.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text) : "-",
                IssuePriorityWeight = x.IssuePriorityId.HasValue ? (x.IssuePriority.Weight) : 0,
                IssueImpactWeight = x.IssueImpactId.HasValue ? (x.IssueImpact.Weight) : 0,
                WorkTime = x.WorkLog.Select(y => new IssueWorkTimeItem
                {
                    WorkDate = y.WorkDate,
                    WorkStop = y.WorkStop,
                    Time = y.WorkTime,
                    AssigneePerson = y.Person.FirstName + " " + y.Person.LastName + " (" + y.Person.UserIdentity.FirstOrDefault().UserLogin.Username + ")",
                    CreatedAt = y.CreatedAt
                }).ToList()
            }).ToList();

            Dictionary<string, int> groupData = new Dictionary<string, int>();

            // If aggregate matches no case, groupData stays empty and the result has no rows.
            switch (aggregate)
            {
                case (int)IssueAggregate.Category:
                    // Calculate WorkTime aggregates
                    groupData = list.GroupBy(y => y.IssueCategory)
                            .Select(c => new { Group = c.Key, WorkTime = c.SelectMany(c => c.WorkTime).Sum(c => c.Time) })
                            .ToDictionary(h => h.Group, h => h.WorkTime);
                    break;
                case (int)IssueAggregate.Person:

                    var wtPerson = new List<KeyValuePair<string, int>>();

                    list.ForEach(c =>
                        {
                            // Each issue's work log is grouped by person here, so one person can
                            // show up once for each issue. The per-issue pairs are collected in a
                            // list rather than a dictionary so those repeats are allowed.
                            c.WorkTime.GroupBy(wtd => wtd.AssigneePerson).Select(c => new { Group = c.Key, WorkTime = c.Sum(c => c.Time) }).ToDictionary(h => h.Group, h => h.WorkTime).ToList().ForEach(d =>
                            {
                                wtPerson.Add(new KeyValuePair<string, int>(d.Key, d.Value));
                            });
                        });

                    // This regroups across issues so each person gets a single key. For example,
                    // if Ann logs 30 on one issue and 45 on another, wtPerson holds two Ann
                    // entries, which merge into 75. Calling ToDictionary straight on wtPerson
                    // would throw on the duplicate key.
                    groupData = wtPerson.OrderBy(c => c.Key)
                        .GroupBy(c => c.Key)
                        .Select(x => new
                        {
                            Group = x.Key,
                            WorkTime = x.Sum(x => x.Value)
                        }).ToDictionary(h => h.Group, h => h.WorkTime);
                    break;
                case (int)IssueAggregate.Group:

                    // Calculate WorkTime aggregates
                    groupData = list.GroupBy(y => y.AssigneeGroup)
                            .Select(c => new { Group = c.Key, WorkTime = c.SelectMany(c => c.WorkTime).Sum(c => c.Time) })
                            .ToDictionary(h => h.Group, h => h.WorkTime);
                    break;
                case (int)IssueAggregate.Priority:

                    // Calculate WorkTime aggregates
                    groupData = list.OrderBy(y => y.IssuePriorityWeight).GroupBy(y => y.IssuePriority)
                            .Select(c => new { Group = c.Key, WorkTime = c.SelectMany(c => c.WorkTime).Sum(c => c.Time) })
                            .ToDictionary(h => h.Group, h => h.WorkTime);
                    break;
                case (int)IssueAggregate.Impact:

                    // Calculate WorkTime aggregates
                    groupData = list.OrderBy(y => y.IssueImpactWeight).GroupBy(y => y.IssueImpact)
                            .Select(c => new { Group = c.Key, WorkTime = c.SelectMany(c => c.WorkTime).Sum(c => c.Time) })
                            .ToDictionary(h => h.Group, h => h.WorkTime);
                    break;
            }

            var result = new DataAccessResult<IssueWorkTimeDataDto>(groupData.Select(c => new IssueWorkTimeDataDto
            {
                Group = c.Key.ToString(),
                WorkTime = Math.Round(ConvertWorkTimeBasedOnUnitType(c.Value, unitType), 2)
            }).ToList());
            // The total count is always 0 here, not the number of groups returned.
            result.SetTotalCount(0);

            return result;
        }
    }
}
