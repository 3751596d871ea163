/*
 * Builds the flat row lists that the service-desk reports group and aggregate, plus a few helpers
 * those reports use. Most report methods start from BasicIssueQuery, which narrows issues by the
 * DataQuery, the user, the "my issues" flag and, where given, access levels. They then project
 * each issue into a row inside a single database Select and load it with ToListAsync.
 * GetReportRows feeds three public methods that differ only in how they filter its rows in memory.
 * The renewals and work-time reports post-process their rows here: one counts reopenings per
 * assignee, the other sums work logs per day in a chosen unit.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.Reports.ReportData;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region Report
        /// <summary>
        /// Walks each issue's history, which GetReportRenevalsData returns in creation order,
        /// remembering the latest assignee-person entry. Every closed-date entry whose new text is
        /// null counts as one renewal for the assignee current at that point. For example, the
        /// history "assign A, close, reopen, assign B, close, reopen" gives A one renewal and B
        /// one. A reopen that comes before any assignment is not counted.
        /// </summary>
        [Obsolete("Replaced by GetIssuesReportRenewals inside ServiceDeskReportDataBuilder")]
        public async Task<DataAccessResult<IssuesReportRenewalsDataDto>> GetReportRenevals(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false)
        {
            var assigneePersonData = await GetReportRenevalsData(dataQuery, aggregate, subAggregate, userId, myIssues);
            var result = new Dictionary<Guid, IssuesReportRenewalsDataDto>();

            // Count the times an issue was reopened (closed date cleared) per current assignee person
            foreach (var assigneePersonItem in assigneePersonData)
            {
                // Reset for each issue, so one issue's assignee never carries over to the next
                // issue's history.
                Guid? currentAssigneePersonId = null;
                var currentGroupName = string.Empty;
                foreach (var historyItem in assigneePersonItem.History)
                {
                    if (historyItem.AttributeDefinitionSystemCode == SystemAttributeCode.IssueAssigneePerson)
                    {
                        currentAssigneePersonId = historyItem.NewValueId ?? null;
                        // The assignee entry's text becomes the row's Group label.
                        currentGroupName = historyItem.NewValueText;
                    }

                    // when closed date is null, increase the number of renewals
                    if (historyItem.AttributeDefinitionSystemCode == SystemAttributeCode.IssueClosedDate && historyItem.NewValueText == null)
                    {
                        // Update or add the issue report item
                        if (currentAssigneePersonId.HasValue && result.ContainsKey(currentAssigneePersonId.Value))
                        {
                            // Rows are keyed by person id across all issues; the Group text stays
                            // as it was when the person was first added.
                            result[currentAssigneePersonId.Value].NumberOfRenewals += 1;
                        }
                        else if (currentAssigneePersonId.HasValue)
                        {
                            result.Add(currentAssigneePersonId.Value, new IssuesReportRenewalsDataDto
                            {
                                Group = currentGroupName,
                                NumberOfRenewals = 1,
                            });
                        }
                    }

                }
            }



            var daoResult = new DataAccessResult<IssuesReportRenewalsDataDto>(result.Select(x => x.Value).ToList());
            // The total count is set to zero rather than to the number of rows returned.
            daoResult.SetTotalCount(0);
            return daoResult;
        }

        /// <summary>
        /// Converts a minute value to the requested unit. For example, 90 minutes gives 5400 for
        /// Seconds, 1.5 for Hours and 0.0625 for Days. Any other unit returns the minutes
        /// unchanged.
        /// </summary>
        private double ConvertWorkTimeBasedOnUnitType(double workTimeMinutes, EReportUnitType unitType)
        {
            switch (unitType)
            {
                case EReportUnitType.Seconds:
                    return workTimeMinutes * 60;
                case EReportUnitType.Minutes:
                    return workTimeMinutes;
                case EReportUnitType.Hours:
                    return workTimeMinutes / 60;
                case EReportUnitType.Days:
                    return workTimeMinutes / 60 / 24;
                default: return workTimeMinutes;
            }
        }

        /// <summary>
        /// Reads a report column value from an item. Names containing "Attribute" refer to an issue
        /// attribute: removing "Attribute", "Id" and "Label" leaves the attribute's Guid text. An
        /// unparsable Guid falls back to Guid.Empty. For these names src must be an Issue. Any
        /// other name is read by reflection, so the property must exist on src's runtime type.
        /// </summary>
        private static object GetPropValue(object src, string propName, List<DictionaryDefinitionEF> dictionaries, LanguageCode UserLanguage)
        {
            if (propName.Contains("Attribute"))
            {
                var id = Guid.TryParse(propName.Replace("Attribute", "").Replace("Id", "").Replace("Label", ""), out Guid result) ? result : Guid.Empty;

                var attribute = ((Issue)src).AttributeValues.FirstOrDefault(x => x.AttributeId == id);

                if (attribute == null)
                {
                    return null;
                }

                // Return either the raw dictionary value id or the user-friendly stringValue
                if (propName.Contains("Id"))
                {
                    // For "Id" column names, the attribute's string value is returned when
                    // present, otherwise its dictionary value id as text.
                    return attribute.StringValue?.ToString() ?? attribute.DictionaryValueId?.ToString();
                }

                else if (attribute.DataType != AttributeDataType.DictionaryValue)
                {
                    // Searches every loaded dictionary for the one containing the attribute's
                    // DictionaryValueId and returns that entry's Value. It returns null when no
                    // dictionary holds it.
                    var dictionaryDefinitionEF = dictionaries.FirstOrDefault(x => x.Values.Any(v => v.Id == attribute.DictionaryValueId));

                    if (dictionaryDefinitionEF == null)
                    {
                        return null;
                    }

                    var re = dictionaryDefinitionEF.Values.FirstOrDefault(v => v.Id == attribute.DictionaryValueId)?.Value;

                    return re;

                }

                // The remaining case, a dictionary-typed attribute requested without "Id", returns
                // its string value.
                return attribute.StringValue?.ToString();
            }

            // Plain properties are read by reflection with no index arguments.
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        /// <summary>
        /// Turns a grouped value into the text label of its report group. A null value gives "-".
        /// Values of date fields are bucketed by the aggregate code: 0 day, 1 week, 2 month, 3
        /// quarter, 4 year, and any other code day. Values of the assignee field are read as a
        /// person list. INameable values use their name in the given language. Anything else gives
        /// an empty string.
        /// </summary>
        private static string GetIssueGroupedFieldValue(object p, string dataGroupedField, int aggregate, LanguageCode lang)
        {
            if (p == null)
            {
                return "-";
            }

            if (dataGroupedField.Contains("Date"))
            {

                switch (aggregate)
                {

                    case 0:
                        return ((DateTime?)p)?.ToString("yyyy.MM.dd");

                    case 1:
                        var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                        // The week number comes from the current culture's calendar, counting
                        // weeks that start on Monday from the first full week. The year prefix is
                        // taken from the date itself.
                        return ((DateTime?)p)?.ToString("yyyy") + " W" + cultureInfo.Calendar.GetWeekOfYear(((DateTime?)p).Value, System.Globalization.CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday);
                    case 2:
                        return ((DateTime?)p)?.ToString("yyyy.MM");

                    case 3:
                        // The month is mapped to its quarter by (month + 2) / 3 with integer
                        // division, so months 7, 8 and 9 all give 3 (Q3).
                        return ((DateTime?)p)?.ToString("yyyy") + " Q" + (((DateTime)p).Date.Month + 2) / 3;

                    case 4:
                        return ((DateTime?)p)?.ToString("yyyy");

                    default:
                        return ((DateTime?)p)?.ToString("yyyy.MM.dd");

                }

            }

            if (dataGroupedField.Contains(ASSIGNEE_PERSON_ATTRIUBUTE_NAME))
            {
                // The assignee value must be a List<Person>. Only the first person's name labels
                // the group, and an empty list gives "-".
                if (((List<Person>)p).Count() > 0)
                {
                    return ((List<Person>)p).FirstOrDefault().Name;
                }

                else
                {
                    return "-";
                }

            }


            if (p is Shared.Reports.INameable)
            {
                // Lets lookup entities supply their own localized name for the label.
                return ((Shared.Reports.INameable)p).GetName(lang);
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Returns only non-template issues linked to the given mailbox configuration. A null
        /// dataQuery is replaced by an empty DataQuery.
        /// </summary>
        public async Task<DataAccessResult<Issue>?> GetByMailBoxConfiguration(Guid mailBoxConfigurationId, DataQuery dataQuery = null)
        {
            return await base.GetAllAsync(GetEntityRepository().Where(x => !x.IsTemplate).Where(x => x.MailBoxConfigurationId == mailBoxConfigurationId), dataQuery ?? new DataQuery());
        }

        /// <summary>
        /// Gets All templates
        /// </summary>
        /// <param name="dataQuery"></param>
        /// <returns></returns>
        public async Task<DataAccessResult<Issue>?> GetAllTemplates(DataQuery dataQuery)
        {
            // Unlike the mailbox query, this one passes dataQuery through exactly as given.
            IQueryable<IssueEF> query = GetEntityRepository().Where(x => x.IsTemplate);
            return await base.GetAllAsync(query, dataQuery);
        }
            /// <summary>
        /// The aggregate over the issues: their count, or the sum, average, minimum or maximum of
        /// the numeric value of the attribute metricItem names (an issue without a number counts
        /// as 0).
        /// </summary>
        private double GetValueForAggregateFunction(IEnumerable<Issue> items, AggregateFunctionType aggFuntion, string metricItem)
        {
            // Count, or a metric that is not a Guid, returns the number of items whatever function
            // was requested.
            if (aggFuntion == AggregateFunctionType.Count || !Guid.TryParse(metricItem, out var id))
            {
                return items.Count();
            }

            var values = items.Select(issue =>
            {
                var value = issue.AttributeValues?.FirstOrDefault(v => v.AttributeId == id)?.GetValue();
                // Values are parsed with the invariant culture and NumberStyles.Any, so "12.5"
                // becomes 12.5. A missing or non-numeric value becomes 0 and still counts toward
                // Avg, Min and Max.
                return double.TryParse(value?.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var number) ? number : 0;
            }).ToList();

            // The guard is needed because Average, Min and Max throw on an empty sequence.
            if (values.Count == 0)
            {
                return 0;
            }

            // Any function not listed falls back to the number of values.
            return aggFuntion switch
            {
                AggregateFunctionType.Sum => values.Sum(),
                AggregateFunctionType.Avg => values.Average(),
                AggregateFunctionType.Min => values.Min(),
                AggregateFunctionType.Max => values.Max(),
                _ => values.Count
            };
        }

        // The report rows: one flat row per issue the user may see, grouped by the report builders.
        private async Task<List<ServiceDeskReportSLADataItem>> GetReportRows(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel>? accessLevels)
        {
            // The whole projection below runs as one database query over the filtered issues.
            var query = await BasicIssueQuery(dataQuery, userId, myIssues, accessLevels);
            var assigneeContextId = await GetIssueAssigneeRelationContextId();
            // Captured once so every SLA in one call is judged against the same moment.
            var now = DateTime.Now;

            // An SLA counts as expired when its stop time, or the current time if it has not
            // stopped, is later than its due date. Stopped at 11:00 and due at 10:00 is expired.
            // Still running before its due time is not. SLAs without a due date never count as
            // expired. Assignees are the person relations in the assignee relation context.
            return await query.Select(x => new ServiceDeskReportSLADataItem
            {
                IssueId = x.Id,
                IssueTypeId = x.IssueTypeId,
                IssueCategoryId = x.IssueCategoryId,
                IssuePriorityId = x.IssuePriorityId,
                IssueStatusId = x.IssueStatusId,
                IssuePriorityWeight = x.IssuePriority != null ? x.IssuePriority.Weight : null,
                IssueImpactId = x.IssueImpactId,
                IssueImpactWeight = x.IssueImpact != null ? x.IssueImpact.Weight : null,
                AssigneePersonIds = x.IssueRelationIssue.Where(r => r.IssueRelationContextId == assigneeContextId && r.PersonId != null).Select(r => r.PersonId!.Value).ToList(),
                AssigneeGroupId = x.AssigneeGroupId,
                ReporterCompany = x.ReporterCompany,
                ReporterPersonId = x.ReporterId,
                ReporterOrganizationId = x.ReporterOrganizationId,
                CreatedDate = x.CreatedDate,
                ClosedDate = x.ClosedDate,
                WorkflowStageId = x.WorkflowStageId,
                IsQuestionnaireFill = x.IsQuestionnaireFill,
                ConfigurationItemIds = x.IssueRelationIssue.Where(r => r.ConfigurationItemId != null).Select(r => r.ConfigurationItemId!.Value).ToList(),
                AssetIds = x.IssueRelationIssue.Where(r => r.AssetId != null).Select(r => r.AssetId!.Value).ToList(),
                HasAnySla = x.IssueSLA.Any(),
                HasSLAInResponse = x.IssueSLA.Any(s => s.SLADefinition.SLAAction == SLADefinitionAction.Response),
                SLAExpiredInResponse = x.IssueSLA.Any(s => s.SLADefinition.SLAAction == SLADefinitionAction.Response && s.DueDate != null && (s.StopDate ?? now) > s.DueDate),
                HasSLAInResolution = x.IssueSLA.Any(s => s.SLADefinition.SLAAction == SLADefinitionAction.Resolution),
                SLAExpiredInResolution = x.IssueSLA.Any(s => s.SLADefinition.SLAAction == SLADefinitionAction.Resolution && s.DueDate != null && (s.StopDate ?? now) > s.DueDate),
            }).ToListAsync();
        }

        public async Task<List<ServiceDeskReportDataItem>> GetReportData(DataQuery dataQuery, int group, int? subGroup, Guid? userId = null, bool avoidHandlerRestriction = false, List<IssueDataAccessLevel>? accessLevels = null)
        {
            // avoidHandlerRestriction goes to GetReportRows in its myIssues position. The SLA rows
            // are returned typed as their base item.
            return (await GetReportRows(dataQuery, userId, avoidHandlerRestriction, accessLevels)).Cast<ServiceDeskReportDataItem>().ToList();
        }

        public async Task<List<ServiceDeskReportSLADataItem>> GetReportSLAExpiredData(DataQuery dataQuery, int group, int? subGroup, Guid? userId = null, bool avoidHandlerRestriction = false, List<IssueDataAccessLevel>? accessLevels = null)
        {
            // All rows are loaded first and then filtered in memory, keeping issues expired in
            // response, in resolution, or in both.
            return (await GetReportRows(dataQuery, userId, avoidHandlerRestriction, accessLevels))
                .Where(x => x.SLAExpiredInResponse || x.SLAExpiredInResolution)
                .ToList();
        }

        public async Task<List<ServiceDeskReportSLADataItem>> GetReportSLAPercentageData(DataQuery dataQuery, int group, int? subGroup, Guid? userId = null, bool avoidHandlerRestriction = false, List<IssueDataAccessLevel>? accessLevels = null)
        {
            // Returns every row, expired or not, together with the HasSLA flags and the expired
            // flags.
            return await GetReportRows(dataQuery, userId, avoidHandlerRestriction, accessLevels);
        }

        /// <summary>
        /// No access levels are applied here. History is limited to assignee-person and closed-date
        /// entries and ordered by creation date. GetReportRenevals depends on that order to know
        /// which assignee was current at each reopening.
        /// </summary>
        public async Task<List<IssuesReportRenewalsDataItem>> GetReportRenevalsData(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false)
        {
            var query = await BasicIssueQuery(dataQuery, userId, myIssues, null);

            return await query.Select(x => new IssuesReportRenewalsDataItem
            {
                Id = x.Id,
                IssueId = x.Id,
                CreatedDate = x.CreatedDate,
                ClosedDate = x.ClosedDate,
                History = x.IssueHistory
                    .Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson || h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueClosedDate)
                    .OrderBy(h => h.CreatedDate)
                    .Select(h => new IssuesReportRenewalsDataItem.HistoryDataItem
                    {
                        NewValueId = h.NewValueId,
                        NewValueText = h.NewValueText,
                        OldValueText = h.OldValueText,
                        AttributeDefinitionSystemCode = h.AttributeDefinition.SystemAttributeCode!.Value,
                    })
                    .ToList(),
            }).ToListAsync();
        }

        /// <summary>
        /// For each action only the first matching SLA's elapsed seconds are taken. The value stays
        /// null when the issue has no SLA of that action.
        /// </summary>
        public async Task<List<ReportSLAAverageTimeItem>> GetReportSLAAverageTimeData(DataQuery dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false)
        {
            var query = await BasicIssueQuery(dataQuery, userId, myIssues, null);
            var assigneeContextId = await GetIssueAssigneeRelationContextId();

            return await query.Select(x => new ReportSLAAverageTimeItem
            {
                IssueId = x.Id,
                IssueTypeId = x.IssueTypeId,
                IssueCategoryId = x.IssueCategoryId,
                IssuePriorityId = x.IssuePriorityId,
                IssueStatusId = x.IssueStatusId,
                IssueImpactId = x.IssueImpactId,
                AssigneePersonIds = x.IssueRelationIssue.Where(r => r.IssueRelationContextId == assigneeContextId && r.PersonId != null).Select(r => r.PersonId!.Value).ToList(),
                AssigneeGroupId = x.AssigneeGroupId,
                ReporterOrganizationId = x.ReporterOrganizationId,
                CreatedDate = x.CreatedDate,
                ClosedDate = x.ClosedDate,
                SLAResponseTime = x.IssueSLA.Where(s => s.SLADefinition.SLAAction == SLADefinitionAction.Response).Select(s => (int?)s.ElapsedTimeInSeconds).FirstOrDefault(),
                SLAResolutionTime = x.IssueSLA.Where(s => s.SLADefinition.SLAAction == SLADefinitionAction.Resolution).Select(s => (int?)s.ElapsedTimeInSeconds).FirstOrDefault(),
            }).ToListAsync();
        }

        /// <summary>
        /// Sums all work logs of the filtered issues per calendar day, in ascending date order,
        /// with keys written as yyyyMMdd.
        /// </summary>
        [Obsolete("This report type is hidden")]
        public async Task<DataAccessResult<IssueWorkTimeDataDto>> GetReportWorkTime(DataQuery dataQuery, int aggregate, EReportUnitType unitType, Guid? userId = null, bool myIssues = false)
        {
            var query = await BasicIssueQuery(dataQuery, userId, myIssues, null);

            // Work logs store seconds; the groups are the work days.
            var workLogs = await query.SelectMany(x => x.WorkLog)
                .Select(w => new { w.WorkDate, w.WorkTime, w.WorkTimeToBilling })
                .ToListAsync();

            var workTimeResult = workLogs
                .GroupBy(w => w.WorkDate.Date)
                .OrderBy(g => g.Key)
                .Select(g => new IssueWorkTimeDataDto
                {
                    Group = g.Key.ToString("yyyyMMdd"),
                    WorkTime = Math.Round(ConvertWorkTimeBasedOnUnitType(g.Sum(w => w.WorkTime) / 60.0, unitType), 2),
                    WorkTimeToBilling = Math.Round(ConvertWorkTimeBasedOnUnitType(g.Sum(w => w.WorkTimeToBilling) / 60.0, unitType), 2),
                })
                .ToList();

            var result = new DataAccessResult<IssueWorkTimeDataDto>(workTimeResult);
            // Here the total count is the number of day groups.
            result.SetTotalCount(workTimeResult.Count);
            return result;
        }

        /// <summary>
        /// Uses the same per-action SLA elapsed-time projection as the average-time report, without
        /// the issue ids and dates. It keeps only the weights and the assignee person list.
        /// </summary>
        public async Task<List<GetSLAAverageTimeItem>?> GetSLAAverageTime(DataQuery dataQuery, Guid? userId = null, bool myIssues = false)
        {
            var query = await BasicIssueQuery(dataQuery, userId, myIssues, null);
            var assigneeContextId = await GetIssueAssigneeRelationContextId();

            return await query.Select(x => new GetSLAAverageTimeItem
            {
                SLAResponseTime = x.IssueSLA.Where(s => s.SLADefinition.SLAAction == SLADefinitionAction.Response).Select(s => (int?)s.ElapsedTimeInSeconds).FirstOrDefault(),
                SLAResolutionTime = x.IssueSLA.Where(s => s.SLADefinition.SLAAction == SLADefinitionAction.Resolution).Select(s => (int?)s.ElapsedTimeInSeconds).FirstOrDefault(),
                IssuePriorityWeight = x.IssuePriority != null ? x.IssuePriority.Weight : null,
                IssueImpactWeight = x.IssueImpact != null ? x.IssueImpact.Weight : null,
                AssigneePersonId = x.IssueRelationIssue.Where(r => r.IssueRelationContextId == assigneeContextId && r.PersonId != null).Select(r => r.PersonId!.Value).ToList(),
            }).ToListAsync();
        }
}
}
