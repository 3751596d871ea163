/*
 * Builds the rows of several service-desk reports from issue, SLA, work-log, attribute and
 * schedule data for the calling user. Each public method asks a repository on the shared
 * DAOContext for raw rows, passing the caller's user id, agent status and optional access levels.
 * It then filters, groups and counts those rows in memory into a list of DTOs. Names, ids and
 * per-issue extras are fetched inside the LINQ projections and waited on synchronously, so each
 * group or row costs extra repository calls. The static helpers at the end build a totals row for
 * the per-assignee summary and look up weekday schedules, which decide which closure times and
 * days count as working time.
 */
using Kendo.Mvc;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services.Custom;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.DataAccess.Core.Context;
using static Pelbefen.DataAccess.Core.Repositories.IssueDAORepository;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Reports.ReportData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Reports;

/// <summary>
/// Report builder over issues. The context and userService used throughout come from the
/// ReportDataBuilder base, and every report applies the caller's id and agent status to its
/// repository query.
/// </summary>
public class ServiceDeskCustomReportDataBuilder : ReportDataBuilder<Issue>
{
    public ServiceDeskCustomReportDataBuilder(DAOContext context, ICallingUserService userService) : base(context, userService)
    {
    }

    /// <summary>
    /// Loads SLA rows for grouping code 2 and keeps issues whose response and resolution SLAs are
    /// either absent or not expired. It then buckets them by the year and month of CreatedDate.
    /// CreatedDate.Value is read for every kept row, so each one must have a creation date. Results
    /// come newest month first.
    /// </summary>
    public async Task<List<BrivolixIssueMonthlySummaryReportDataDto>> GetBrivolixIssueMonthlySummary(DataQuery dataQuery, List<IssueDataAccessLevel> accessLevels = null)
    {
        // avoidHandlerRestriction is passed as true exactly when the caller is not an agent; the
        // same pattern recurs in the other reports.
        var data =
            (await context.IssueRepository.GetReportSLAPercentageData(
                dataQuery, group: 2, subGroup: null, userId: userService.UserId,
                avoidHandlerRestriction: !userService.UserIsAgent(), accessLevels))
            .Where(x => (x.HasSLAInResponse == false || (x.HasSLAInResponse == true && x.SLAExpiredInResponse == false)) &&
                        (x.HasSLAInResolution == false || (x.HasSLAInResolution == true && x.SLAExpiredInResolution == false)))
            .Select(x => new BrivolixIssueMonthlySummaryReportDataItem
            {
                IssueId = x.IssueId,
                CreatedDate = x.CreatedDate,
                ClosedDate = x.ClosedDate,
                
                HasSLAInResponse = x.HasSLAInResponse,
                SLAExpiredInResponse = x.SLAExpiredInResponse,
                HasSLAInResolution = x.HasSLAInResolution,
                SLAExpiredInResolution = x.SLAExpiredInResolution,
                
                CreatedYear = x.CreatedDate.Value.Year,
                CreatedMonth = x.CreatedDate.Value.Month
            })
            .ToList()
            .GroupBy(x => new { x.CreatedYear, x.CreatedMonth })
            .Select(g =>
            {
                // The four counts split each month by closure state and resolution-SLA state. An
                // issue with no resolution SLA counts as within SLA, so with true/false flags each
                // row lands in exactly one of the four.
                int open = g.Count(x =>
                    !x.ClosedDate.HasValue &&
                    (x.HasSLAInResolution == false || (x.HasSLAInResolution == true && x.SLAExpiredInResolution == false)));

                int openSLAExpired = g.Count(x =>
                    !x.ClosedDate.HasValue &&
                    x.HasSLAInResolution == true &&
                    x.SLAExpiredInResolution == true);

                int closed = g.Count(x =>
                    x.ClosedDate.HasValue &&
                    (x.HasSLAInResolution == false || (x.HasSLAInResolution == true && x.SLAExpiredInResolution == false)));

                int closedSLAExpired = g.Count(x =>
                    x.ClosedDate.HasValue &&
                    x.HasSLAInResolution == true &&
                    x.SLAExpiredInResolution == true);

                int totalCreated = open + openSLAExpired + closed + closedSLAExpired;

                // Factor is the share of open plus closed-but-expired issues in the month, rounded
                // to two places. For example, open 3, closedSLAExpired 1 and totalCreated 8 give
                // 4/8 = 0.5. A zero total yields 0 instead of a division by zero.
                double factor = totalCreated != 0
                    ? Math.Round((open + closedSLAExpired) / (double)totalCreated, 2)
                    : 0d;

                return new BrivolixIssueMonthlySummaryReportDataDto
                {
                    CreatedYear = g.Key.CreatedYear,
                    CreatedMonth = g.Key.CreatedMonth,
                    TotalCreated = totalCreated,
                    Factor = factor,
                    Open = open,
                    OpenSLAExpired = openSLAExpired,
                    Closed = closed,
                    ClosedSLAExpired = closedSLAExpired
                };
            })
            .OrderByDescending(x => x.CreatedYear)
            .ThenByDescending(x => x.CreatedMonth)
            .ToList();

        return data;
    }
    /// <summary>
    /// Counts IFC and change-request issues per issue category, based on the workflow stages they
    /// have reached. It uses SLA rows for grouping code 5.
    /// </summary>
    public async Task<List<BrivolixIssueCRCategorySummaryReportDataDto>> BrivolixIssueCRCategorySummary(DataQuery dataQuery, List<IssueDataAccessLevel> accessLevels = null)
    {
        // The stage ids are fixed values. The AR set holds one stage, and that stage also appears
        // in the ABS set.
        var workflowStageIdsAfterAR = new[]
        {
            new Guid("C438F971-1F61-4793-A118-B97FB961C249"),
        };

        var workflowStageIdsAfterABS = new[]
        {
            new Guid("5CAC07E7-1BC1-45C2-B6A3-515B7CC09755"),
            new Guid("C438F971-1F61-4793-A118-B97FB961C249"),
        };

        // The IFC and change-request type ids are looked up synchronously inside the filter
        // lambda, once for each row it evaluates.
        var data =
            (await context.IssueRepository.GetReportSLAPercentageData(
                dataQuery, group: 5, subGroup: null, userId: userService.UserId,
                avoidHandlerRestriction: !userService.UserIsAgent(), accessLevels))
            .Where(x => 
                x.IssueTypeId == context.IssueTypeRepository.GetIssueTypeIdBySystemCode(OpenXIssueTypeCode.IFC).GetAwaiter().GetResult() ||
                x.IssueTypeId == context.IssueTypeRepository.GetIssueTypeIdBySystemCode(OpenXIssueTypeCode.ChangeRequest).GetAwaiter().GetResult());

        // Each matching row is wrapped with a tag naming the list it came from. Because the AR
        // stage is in both sets, an issue at that stage is wrapped twice after the Concat below,
        // once per tag, and counts in both kinds of column.
        var dataABS = data
            .Where(x => workflowStageIdsAfterABS.Contains(x.WorkflowStageId.Value))
            .Select(x => new ServiceDeskReportSLAGroupingItem(x, "dataABS"));

        var dataAR = data
            .Where(x => workflowStageIdsAfterAR.Contains(x.WorkflowStageId.Value))
            .Select(x => new ServiceDeskReportSLAGroupingItem(x, "dataAR"));

        // Rows are grouped by IssueCategoryId. WorkflowAccepted counts ABS-tagged rows, and
        // AR-tagged rows are split by whether the resolution SLA expired. TotalCreated comes from
        // the category repository by category id alone, so this query's filters do not reach it.
        return dataAR.Concat(dataABS)
            .GroupBy(x => x.ServiceDeskReportSLADataItem.IssueCategoryId)
            .Select(g => new BrivolixIssueCRCategorySummaryReportDataDto
            {
                Category = GetIssueCategoryName(g.Key.Value).GetAwaiter().GetResult(),
                CategoryId = g.Key.Value,
                TotalCreated = context.IssueCategoryRepository.GetIssuesCount(g.Key.Value),
                WorkflowAccepted = g.Count(x => x.Grouping == "dataABS"),
                WorkflowARInSLAResolution = g.Count(x => x.Grouping == "dataAR" && x.ServiceDeskReportSLADataItem.SLAExpiredInResolution == false),
                WorkflowResolutionARSLAExpired = g.Count(x => x.Grouping == "dataAR" && x.ServiceDeskReportSLADataItem.SLAExpiredInResolution == true),
            }).ToList();
    }
    /// <summary>
    /// Per-category variant of the monthly summary. It uses the same four closure and SLA buckets,
    /// groups by IssueCategoryId instead of creation month, and sorts by TotalCreated with the
    /// largest first. Each category name is fetched synchronously per group.
    /// </summary>
    public async Task<List<BrivolixIssueCategorySummaryReportDataDto>> BrivolixIssueCategorySummary(DataQuery dataQuery, List<IssueDataAccessLevel> accessLevels = null)
    {
        var data =
            (await context.IssueRepository.GetReportSLAPercentageData(
                dataQuery, group: 5, subGroup: null, userId: userService.UserId,
                avoidHandlerRestriction: !userService.UserIsAgent(), accessLevels))
            .Where(x => 
                x.HasSLAInResponse == false || (x.HasSLAInResponse == true && x.SLAExpiredInResponse == false) &&
                x.HasSLAInResolution == false || (x.HasSLAInResolution == true && x.SLAExpiredInResolution == false))
            .Select(x => new BrivolixIssueMonthlySummaryReportDataItem
            {
                IssueId = x.IssueId,
                CreatedDate = x.CreatedDate,
                HasSLAInResponse = x.HasSLAInResponse,
                SLAExpiredInResponse = x.SLAExpiredInResponse,
                HasSLAInResolution = x.HasSLAInResolution,
                SLAExpiredInResolution = x.SLAExpiredInResolution,
                ClosedDate = x.ClosedDate,
                IssueCategoryId = x.IssueCategoryId,
            })
            .ToList()
            .GroupBy(x => x.IssueCategoryId)
            .Select(g =>
            {
                // The buckets mirror the monthly summary, but no ratio is computed here, only the
                // total of the four.
                int open = g.Count(x =>
                    !x.ClosedDate.HasValue &&
                    (x.HasSLAInResolution == false || (x.HasSLAInResolution == true && x.SLAExpiredInResolution == false)));

                int openSLAExpired = g.Count(x =>
                    !x.ClosedDate.HasValue &&
                    x.HasSLAInResolution == true &&
                    x.SLAExpiredInResolution == true);

                int closed = g.Count(x =>
                    x.ClosedDate.HasValue &&
                    (x.HasSLAInResolution == false || (x.HasSLAInResolution == true && x.SLAExpiredInResolution == false)));

                int closedSLAExpired = g.Count(x =>
                    x.ClosedDate.HasValue &&
                    x.HasSLAInResolution == true &&
                    x.SLAExpiredInResolution == true);

                int total = open + openSLAExpired + closed + closedSLAExpired;
                
                return new BrivolixIssueCategorySummaryReportDataDto
                {
                    Category = GetIssueCategoryName(g.Key.Value).GetAwaiter().GetResult(),
                    CategoryId = g.Key.Value,
                    TotalCreated = total,
                    Open = open,
                    OpenSLAExpired = openSLAExpired,
                    Closed = closed,
                    ClosedSLAExpired = closedSLAExpired
                };
            })
            .OrderByDescending(x => x.TotalCreated)
            .ToList();

        return data;
    }
    /// <summary>
    /// Builds per-assignee, per-day counts of closed issues of five types that have a resolution
    /// SLA, plus daily work time from work logs. A totals row is appended last.
    /// </summary>
    public async Task<List<AssigneePersonIncidentRequestSummaryReportDto>> AssigneePersonIncidentRequestSummary(DataQuery dataQuery,
        List<IssueDataAccessLevel> accessLevels = null)
    {
        #region Construct report

        // Requests report rows for grouping code 6 with sub-group 10. The type, closure date and
        // assignee on these rows drive everything below.
        var data = (await context.IssueRepository.GetReportData(
            dataQuery, group: 6, subGroup: 10,
            userId: userService.UserId, avoidHandlerRestriction: !userService.UserIsAgent(), accessLevels));

        // The five type ids are resolved once up front and reused by both the filter and the
        // per-day counts.
        var incidentTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Incident);
        var requestTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Request);
        var problemTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Problem);
        var taskTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Task);
        var changeTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Change);

        // Keeps closed issues of the five types that have an assignee. It then asks the repository
        // per issue whether a resolution SLA exists, making one call per remaining row.
        var reportData = data
            .Where(x => x.IssueTypeId == incidentTypeId ||
                        x.IssueTypeId == requestTypeId ||
                        x.IssueTypeId == problemTypeId ||
                        x.IssueTypeId == taskTypeId ||
                        x.IssueTypeId == changeTypeId)
            .Where(y=>y.ClosedDate != null && y.AssigneePersonId != null)
            .Where(x => context.IssueRepository.HasSLAInResolution(x.IssueId));

        // Returning early means no totals row is added when nothing matched.
        if (reportData.Count() < 1)
        {
            return new List<AssigneePersonIncidentRequestSummaryReportDto>(Array.Empty<AssigneePersonIncidentRequestSummaryReportDto>());
        }

        // One group per assignee. g.Key.Value is never null here, because rows without an assignee
        // were filtered out above.
        var result = reportData
            .GroupBy(x => (Guid?)x.AssigneePersonId)
            .Select(g =>
            {
                var person = GetPersonName(g.Key).GetAwaiter().GetResult();

                var dto = new AssigneePersonIncidentRequestSummaryReportDto
                {
                    AssigneePerson = person,
                    AssigneePersonId = g.Key.Value,
                    Data = g
                        .GroupBy(x => new { Date = DateOnly.FromDateTime(x.ClosedDate.Value) })
                        .Select(g2 =>
                        {
                            // Work time comes from the person's work logs for that closure date,
                            // not from the issues themselves. Dividing by 60 and rounding to two
                            // places turns, for example, 150 into 2.5.
                            var sumResolutionTime = context.IssueWorkLogRepository.GetSumWorkTimeForPerson(g.Key.Value, date: g2.Key.Date).GetAwaiter().GetResult();
                            return new AssigneePersonIncidentRequestSummaryReportDataDto
                            {
                                Incidents = g2.Count(i => i.IssueTypeId == incidentTypeId),
                                Requests = g2.Count(i => i.IssueTypeId == requestTypeId),
                                Problems = g2.Count(i => i.IssueTypeId == problemTypeId),
                                Tasks = g2.Count(i => i.IssueTypeId == taskTypeId),
                                Changes = g2.Count(i => i.IssueTypeId == changeTypeId),
                                Date = g2.Key.Date,
                                AvgResolutionTime = Math.Round(sumResolutionTime / 60.0,2),
                            };
                        })
                        .ToList()
                };

                // Person totals are sums of the per-day counts. AvgResolutionTime is the mean of
                // the per-day values and SumResolutionTime is their sum, so days of 2.5 and 1.5
                // give 2.0 and 4.0.
                dto.SumIncidents = dto.Data.Sum(x => x.Incidents);
                dto.SumRequests = dto.Data.Sum(x => x.Requests);
                dto.SumProblems = dto.Data.Sum(x => x.Problems);
                dto.SumTasks = dto.Data.Sum(x => x.Tasks);
                dto.SumChanges = dto.Data.Sum(x => x.Changes);
                dto.AvgResolutionTime = Math.Round(dto.Data.Average(x => x.AvgResolutionTime),2);
                dto.SumResolutionTime = Math.Round(dto.Data.Sum(x => x.AvgResolutionTime),2);

                return dto;
            })
            .ToList();

        #endregion

        // The totals row goes after all person rows, so callers find it last. It is built from the
        // already rounded person values.
        var totalsItem = CalculateTotalsResult(result);
        result.Add(totalsItem);


        return result;
    }
    
    /// <summary>
    /// Builds a summary row with an empty name and Guid.Empty as its id. Each per-date entry adds
    /// up every person's entries for that date, including the daily time values, so two persons
    /// with 2.5 on one date give 5.0. The overall counts add up the person sums.
    /// </summary>
    internal static AssigneePersonIncidentRequestSummaryReportDto CalculateTotalsResult(IList<AssigneePersonIncidentRequestSummaryReportDto> res)
    {
        var totalsItem = new AssigneePersonIncidentRequestSummaryReportDto
        {
            AssigneePerson = string.Empty,
            AssigneePersonId = Guid.Empty,
            Data = new List<AssigneePersonIncidentRequestSummaryReportDataDto>(),
        };
            
        // Dates appear in the order they first occur across the flattened person data; they are
        // not sorted.
        foreach (var groupingItem in res.SelectMany(x => x.Data).GroupBy(x => x.Date))
        {
            totalsItem.Data.Add(new AssigneePersonIncidentRequestSummaryReportDataDto
            {
                Date = groupingItem.Key,
                Incidents = groupingItem.Sum(x => x.Incidents),
                Requests = groupingItem.Sum(x => x.Requests),
                Problems = groupingItem.Sum(x => x.Problems),
                Tasks = groupingItem.Sum(x => x.Tasks),
                Changes = groupingItem.Sum(x => x.Changes),
                AvgResolutionTime = Math.Round(groupingItem.Sum(x => x.AvgResolutionTime),2)
            });
        }

        totalsItem.SumIncidents = res.Sum(x => x.SumIncidents);
        totalsItem.SumRequests = res.Sum(x => x.SumRequests);
        totalsItem.SumProblems = res.Sum(x => x.SumProblems);
        totalsItem.SumTasks = res.Sum(x => x.SumTasks);
        totalsItem.SumChanges = res.Sum(x => x.SumChanges);
        // Averaging person averages weights every person equally, regardless of how many days they
        // have. For example, 2.0 over three days and 4.0 over one day give 3.0.
        totalsItem.AvgResolutionTime = Math.Round(res.Average(x => x.AvgResolutionTime),2);
        totalsItem.SumResolutionTime = Math.Round(res.Sum(x => x.AvgResolutionTime),2);
        
        return totalsItem;
    }
    
    /// <summary>
    /// Counts open and closed incidents and closed requests per assignee from grouping 6, sub-group
    /// 10 report data, and orders the rows by person name.
    /// </summary>
    public async Task<List<SoltevoAssigneePersonIssueOpenCloseReportDto>> SoltevoAssigneePersonIssueOpenCloseReport(DataQuery dataQuery,
        List<IssueDataAccessLevel> accessLevels = null)
    {
        var data = await context.IssueRepository.GetReportData(
            dataQuery, group: 6, subGroup: 10,
            userId: userService.UserId, avoidHandlerRestriction: !userService.UserIsAgent(), accessLevels);
            
        // Only the incident and request type ids are needed here; other types are never counted.
        var incidentTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Incident);
        var requestTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Request);
        
        #region Construct report

        // The groups only decide which persons get a row. The counts themselves scan the whole
        // data set again for each person.
        var result = data
            .GroupBy(x => x.AssigneePersonId)
            .Select(g =>
            {
                // Rows with no assignee form one group, whose counts match AssigneePersonId ==
                // null. NumberOfAssignedRepeatableIncidents is always 0 in both branches.
                if (!g.Key.HasValue)
                {
                    return new SoltevoAssigneePersonIssueOpenCloseReportDto
                    {
                        AssigneePersonId = g.Key,
                        AssigneePerson = GetPersonName(g.Key).GetAwaiter().GetResult(),
                        NumberOfNewAndAssignedIncidents = data.Count(x => x.IssueTypeId == incidentTypeId && x.AssigneePersonId == g.Key && x.ClosedDate == null),
                        NumberOfAssignedRepeatableIncidents = 0,
                        NumberOfClosedIncidents = data.Count(x => x.IssueTypeId == incidentTypeId && x.AssigneePersonId == g.Key && x.ClosedDate != null),
                        NumberOfClosedRequests = data.Count(x => x.IssueTypeId == requestTypeId && x.AssigneePersonId == g.Key && x.ClosedDate != null),
                    };
                }

                // An issue counts for a person when that person is in its AssigneePersonIds, so
                // one issue with several listed assignees adds to each of their rows. Only persons
                // who are the AssigneePersonId of some issue get a row at all.
                return new SoltevoAssigneePersonIssueOpenCloseReportDto
                { 
                    AssigneePersonId = g.Key.Value,
                    AssigneePerson = GetPersonName(g.Key).GetAwaiter().GetResult(),
                    NumberOfNewAndAssignedIncidents = data.Count(x => x.IssueTypeId == incidentTypeId && x.AssigneePersonIds.Contains(g.Key.Value) && x.ClosedDate == null),
                    NumberOfAssignedRepeatableIncidents = 0,
                    NumberOfClosedIncidents = data.Count(x => x.IssueTypeId == incidentTypeId && x.AssigneePersonIds.Contains(g.Key.Value) && x.ClosedDate != null),
                    NumberOfClosedRequests = data.Count(x => x.IssueTypeId == requestTypeId && x.AssigneePersonIds.Contains(g.Key.Value) && x.ClosedDate != null),
                };
            })
            .OrderBy(x => x.AssigneePerson)
            .ToList();

        #endregion

        return result;
    }

    /// <summary>
    /// Builds one row per issue that has an ExternalKey, from issue attributes looked up by
    /// definition name. The realization-date attribute, not the issue's ClosedDate, serves as the
    /// closure date.
    /// </summary>
    public async Task<List<DORLARIAServiceReportDataDto>> DORLARIAServiceReport(DataQuery dataQuery, List<IssueDataAccessLevel> accessLevels = null)
    {
        // Attribute values must be loaded with the issues, because every column below reads
        // issue.AttributeValues.
        dataQuery.AddWith("AttributeValues");

        // When the caller is not an agent, myIssues is true. Rows without an ExternalKey are
        // dropped, and the key becomes IssueNumber.
        var all = (await context.IssueRepository.GetAllAsync(dataQuery, userService.UserId,
            myIssues: !userService.UserIsAgent(),
            accessLevels)).Data.Where(x => !string.IsNullOrEmpty(x.ExternalKey));
        
        // Each attribute id may be null when no definition has that name. The matching lambdas
        // below then find nothing, and the column becomes an empty string.
        var locationIdAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName("IssueLocationCode");
        var locationAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName("IssueLocation");
        var deviceSerialNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName("IssueDeviceSerialNo");
        var deviceSerialNoNewAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName("IssueDeviceSerialNoNew");
        var deviceInventoryNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName("IssueDeviceInventoryNo");
        var issueRealizationDateFromProtocolId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName("IssueRealizationDateFromProtocol");

        
        var result = new List<DORLARIAServiceReportDataDto>();
        foreach (var issue in all)
        {
            double durationTimeDays = 0;

            // closedDate stays null when the attribute is missing or has no DateTimeValue, and the
            // duration then stays 0.
            var closedDate = issue.AttributeValues.FirstOrDefault(y => issueRealizationDateFromProtocolId != null && y.AttributeId == issueRealizationDateFromProtocolId)?.DateTimeValue;

            // Computes the duration in days from creation to realization. For example, 08:00 on
            // the 1st to 20:00 on the 3rd is 2.5 days, which Math.Round's default to-even rounding
            // turns into 2 when DurationTimeDays is set.
            if (closedDate.HasValue && issue.CreatedDate != null)
            {
                var timeSpan = closedDate - issue.CreatedDate;
                durationTimeDays = timeSpan.HasValue ? timeSpan.Value.TotalDays : 0;
            }
                
            // One awaited comment-status query per issue, made one after another inside the loop.
            // It reports whether any comment carries the device-replacement status.
            var isDeviceReplaced = await context.IssueCommentRepository.AnyStatusIdAsync(issue.Id, VELTATIAService.IssueDeviceReplacementStatus, new DataQuery());
            var deviceSerialNoNew = issue.AttributeValues.FirstOrDefault(x => deviceSerialNoNewAttributeId != null && x.AttributeId == deviceSerialNoNewAttributeId)?.StringValue ?? "";
            
            // ServiceNew repeats the subject when the device was replaced or a new serial number
            // is set, and is empty otherwise. CreatedDate uses the default culture-dependent
            // ToString, while ClosedDate is formatted as yyyy-MM-dd.
            result.Add(new DORLARIAServiceReportDataDto
            {
                IssueId = issue.Id,
                IssueNumber = issue.ExternalKey,

                LocationId = issue.AttributeValues.FirstOrDefault(x => locationIdAttributeId != null && x.AttributeId == locationIdAttributeId)?.StringValue ?? "",
                LocationAddress = issue.AttributeValues.FirstOrDefault(x => locationAttributeId != null && x.AttributeId == locationAttributeId)?.StringValue ?? "",

                Service = issue.Subject,
                DeviceSerialNo = issue.AttributeValues.FirstOrDefault(x => deviceSerialNoAttributeId != null && x.AttributeId == deviceSerialNoAttributeId)?.StringValue ?? "",
                InventoryNo = issue.AttributeValues.FirstOrDefault(x => deviceInventoryNoAttributeId != null && x.AttributeId == deviceInventoryNoAttributeId)?.StringValue ?? "",
                    
                ServiceNew = isDeviceReplaced || !deviceSerialNoNew.IsNullOrEmpty() ? issue.Subject : "",
                DeviceSerialNoNew = deviceSerialNoNew,
                    
                CreatedDate = issue.CreatedDate?.ToString()??"",
                ClosedDate = closedDate?.ToString("yyyy-MM-dd")??"",
                DurationTimeDays = (int)Math.Round(durationTimeDays),
            });
        }
        
        return result;

    }

    /// <summary>
    /// Builds one row per issue with response and resolution SLA times and the percentage of each
    /// SLA used. Each row also carries the longest approval time among a fixed set of user groups
    /// and per-group work times, all converted to the requested unit.
    /// </summary>
    public async Task<List<TALBEDEXSlaResolutionReportDataDto>> TALBEDEXSlaResolutionReport(DataQuery dataQuery,
        List<IssueDataAccessLevel> accessLevels = null, 
        EReportUnitType unitType = EReportUnitType.Hours, 
        string unitTypeMask = "")
    {
        // Both includes are needed, because the projection filters IssueSLA by
        // SLADefinition.SLAAction.
        dataQuery.AddWith("IssueSLA");
        dataQuery.AddWith("IssueSLA.SLADefinition");

        var data = (await context.IssueRepository.GetAllAsync(dataQuery, userService.UserId,
            myIssues: !userService.UserIsAgent(),
            accessLevels)).Data;
        
        // Fixed user-group ids passed to the approval-time lookup.
        Guid[] SIG =
        {
            new Guid("e1b03c53-1837-459d-b820-cbc56e77929c"),
            new Guid("d5fc609e-e27a-4f3b-a60a-e6e84e066cce"),
            new Guid("be184441-4034-40c4-96a8-1f5aa44ab1e5"),
            new Guid("9c174716-7824-4815-a6fa-64172c5d31e3"),
            new Guid("98d4c461-bec0-424b-9cb1-1542614bbacb"),
            new Guid("8b933685-cbee-49cf-b558-d6efc1f8e363"),
        };

        // Each issue triggers several synchronous repository calls: the issue number, the approval
        // time, the group rows and one name per group.
        var res = data.Select(x =>
        {
            // Each SLA field takes the first non-completed SLA of the given action, so completed
            // SLAs never contribute. A null IssueSLA collection leaves the field null.
            var item = new TALBEDEXSlaResolutionReportDataItem
            {
                IssueId = x.Id,
                IssueNumber = GetIssueNumber(x.Id).GetAwaiter().GetResult(),
                CreatedDate = x.CreatedDate?.ToString("yyyy-MM-dd HH:mm:ss") ?? "",
                ClosedDate = x.ClosedDate?.ToString("yyyy-MM-dd HH:mm:ss") ?? "",
                ResponseElapsedTime = (int?)(x.IssueSLA?.Where(y =>
                        y.SLAStatus != IssueSLAStatus.Completed && y.SLADefinition.SLAAction == SLADefinitionAction.Response)
                    .Select(y => y.ElapsedTimeInSeconds).FirstOrDefault()),
                ResolutionElapsedTime = (int?)(x.IssueSLA?.Where(y =>
                        y.SLAStatus != IssueSLAStatus.Completed && y.SLADefinition.SLAAction == SLADefinitionAction.Resolution)
                    .Select(y => y.ElapsedTimeInSeconds).FirstOrDefault()),
                ResponseDuration = (int?)(x.IssueSLA?.Where(y =>
                        y.SLAStatus != IssueSLAStatus.Completed && y.SLADefinition.SLAAction == SLADefinitionAction.Response)
                    .Select(y => y.DurationInSeconds).FirstOrDefault()),
                ResolutionDuration = (int?)(x.IssueSLA?.Where(y =>
                        y.SLAStatus != IssueSLAStatus.Completed && y.SLADefinition.SLAAction == SLADefinitionAction.Resolution)
                    .Select(y => y.DurationInSeconds).FirstOrDefault()),
                IssueApprovalTime = context.IssueApprovalRepository
                    .GetLongestApprovalTimeForUserGroups(x.Id, SIG).GetAwaiter().GetResult(),
            };

            // Group rows become lines of the form "name - value", skipping groups with an empty
            // name or zero SLA time. The lines are joined with HTML line breaks.
            var rows = context.IssueAssigneePersonAggregateTimeRepository.GetAllGroupIdsForIssue(item.IssueId).GetAwaiter().GetResult();
            var resultLines = new List<string>();
            
            foreach (var row in rows)
            {
                var name = GetUserGroupName(row.AssigneeGroupId.Value).GetAwaiter().GetResult();

                if (!string.IsNullOrEmpty(name) && row.SLATimeInSeconds != 0)
                {
                    resultLines.Add($"{name} - {ReportHelper.RoundConvertSeconds(row.SLATimeInSeconds, unitType, 2)}");
                }
            }

            item.WorkTimeOfGroups = string.Join("<br />", resultLines);
            
            // Computes the percentage of the SLA duration used; for example, 1800 elapsed seconds
            // of 3600 give 50. A null or zero duration fails the > 0 test and gives 0.
            item.ResponseElapsedTimePercentage = item.ResponseDuration > 0 ? ((double)item.ResponseElapsedTime / item.ResponseDuration.Value) * 100 : 0.0;
            item.ResolutionElapsedTimePercentage = item.ResolutionDuration > 0 ? ((double)item.ResolutionElapsedTime / item.ResolutionDuration.Value) * 100 : 0.0;

            // Rounding to two places happens only here, so the ratio keeps full precision until
            // this point.
            item.ResolutionElapsedTimePercentage = item.ResolutionElapsedTimePercentage != null ? Math.Round(item.ResolutionElapsedTimePercentage.Value,2) : null;
            item.ResponseElapsedTimePercentage = item.ResponseElapsedTimePercentage != null ? Math.Round(item.ResponseElapsedTimePercentage.Value, 2) : null;

            // Second counts are divided by 60 before ConvertWorkTime, so the converter receives
            // minutes; for example, 5400 seconds is passed as 90.
            return new TALBEDEXSlaResolutionReportDataDto
            {
                IssueId = item.IssueId,
                IssueNumber = item.IssueNumber,
                CreatedDate = item.CreatedDate,
                ClosedDate = item.ClosedDate,
                ResponseElapsedTime = item.ResponseElapsedTime != null ? ReportHelper.ConvertWorkTime(item.ResponseElapsedTime.Value / 60.0, unitType, unitTypeMask, 2) : null,
                ResolutionElapsedTime = item.ResolutionElapsedTime != null ? ReportHelper.ConvertWorkTime(item.ResolutionElapsedTime.Value / 60.0, unitType, unitTypeMask, 2) : null,
                ResponseDuration = item.ResponseDuration != null ? ReportHelper.ConvertWorkTime(item.ResponseDuration.Value / 60.0, unitType, unitTypeMask, 2) : null,
                ResolutionDuration = item.ResolutionDuration != null ? ReportHelper.ConvertWorkTime(item.ResolutionDuration.Value / 60.0, unitType, unitTypeMask, 2) : null,
                ResolutionElapsedTimePercentage = item.ResolutionElapsedTimePercentage,
                ResponseElapsedTimePercentage = item.ResponseElapsedTimePercentage,
                IssueApprovalTime = item.IssueApprovalTime != null ? ReportHelper.ConvertWorkTime(item.IssueApprovalTime.Value / 60.0, unitType, unitTypeMask, 2) : null,
                WorkTimeOfGroups = item.WorkTimeOfGroups
            };
        }).ToList();

        return res;
    }
    /// <summary>
    /// Reports work time per work-log type and per day, from person work-time rows that the
    /// work-log repository filters by work-log access levels.
    /// </summary>
    public async Task<List<IssueWorkTypeWorkTimeSummaryDataDto>> IssueWorkTypeWorkTimeSummaryData(DataQuery dataQuery, EReportUnitType unitType,
        List<IssueDataAccessLevel> accessLevels = null, List<WorkLogDataAccessLevel> worLogsAccessLevels = null)
    {
        // The work-log rows come ungrouped; they are grouped by work type and day below.
        var data = await context.IssueWorkLogRepository.GetReportWorkTimeGroupedByPersonInTime(
            dataQuery, aggregateField: null, subAggregateField: null, unitType, worLogsAccessLevels);

        // No rows returns an empty list before any grouping.
        if (data.Count < 1)
        {
            return new List<IssueWorkTypeWorkTimeSummaryDataDto>(Array.Empty<IssueWorkTypeWorkTimeSummaryDataDto>());
        }

        // Rows without a work-log type are dropped. Each type becomes one DTO whose Data holds the
        // per-day sums of WorkTime, stored in the Incidents field.
        var result = data
            .Where(x => x.WorklogTypeId != null)
            .GroupBy(x => x.WorklogTypeId)
            .Select(g =>
            {
                var type = GetWorklogType(g.Key).GetAwaiter().GetResult();

                var dto = new IssueWorkTypeWorkTimeSummaryDataDto
                {
                    WorkLogType = type,
                    WorkLogTypeId = g.Key.Value,
                    Data = g
                        .GroupBy(x => new { Date = DateOnly.FromDateTime(x.WorkDate) })
                        .Select(g2 => new IssueWorkTypeWorkTimeSummaryDto
                        {
                            Incidents = g2.Sum(x => x.WorkTime),
                            Date = g2.Key.Date
                        })
                        .ToList()
                };
                // Total is converted from the raw sum before the daily values are converted in
                // place on the next line. Swapping the two lines would total values that were
                // already rounded.
                dto.Total = ReportHelper.RoundConvertWorkTimeBasedOnUnitType(dto.Data.Sum(x => x.Incidents), unitType, digits: 2);

                dto.Data.ForEach(x => x.Incidents = ReportHelper.RoundConvertWorkTimeBasedOnUnitType(x.Incidents, unitType, digits: 2));

                return dto;
            })
            .ToList();

        return result;
    }
    
    /// <summary>
    /// Counts, per group value, all issues, those with no SLA, and those whose resolution SLA was
    /// met or expired. Rows with an SLA but none for resolution count only toward Total.
    /// </summary>
    public async Task<List<IssueSLAAnalysisDto>> IssueSLAAnalysisData(DataQuery dataQuery, int group, List<IssueDataAccessLevel> accessLevels = null)
    {
        var data =
            (await context.IssueRepository.GetReportSLAPercentageData(dataQuery, group, subGroup: null, userId: userService.UserId,
                avoidHandlerRestriction: !userService.UserIsAgent(), accessLevels));

        // GroupExpr builds the key selector for the group code, with CreatedDate's name passed as
        // the date field.
        var groupExpr = this.GroupExpr<ServiceDeskReportSLADataItem>(group, nameof(Issue.CreatedDate));
        // GroupingObjectId is the key's string form, or empty for a null key. GetGroupedFieldValue
        // turns the key into a display value and is waited on per group.
        var result = data
            .GroupBy(groupExpr)
            .Select(g => new IssueSLAAnalysisDto { 
                Group = GetGroupedFieldValue(g.Key, group).GetAwaiter().GetResult(),
                GroupingObjectId = g.Key != null ? g.Key.ToString() : string.Empty,
                Total = g.Count(),
                TotalWithoutSla = g.Count(x => x.HasAnySla == false),
                SlaOKInResolution = g.Count(x=>x.HasAnySla == true && x.HasSLAInResolution == true && x.SLAExpiredInResolution == false),
                SlaNOKInResolution = g.Count(x => x.HasAnySla == true && x.HasSLAInResolution == true && x.SLAExpiredInResolution == true)
        })
            .ToList();

        return result;
    }
    
    /// <summary>
    /// Computes the average number of issues closed per working day for each group. Working days
    /// and counted closures follow the schedule definition and, for group code 6, the person's
    /// absences.
    /// </summary>
    public async Task<List<IssueDailyCloseAvgDto>> IssueDailyCloseAvgData(DataQuery dataQuery, int group, int? subGroup, Guid scheduleDefinitionId, List<IssueDataAccessLevel> accessLevels = null)
    {
        // Composite filters are flattened one level, so date conditions nested directly inside
        // them are found; deeper nesting is not walked.
        var filter = new List<IFilterDescriptor>();
        
        if (dataQuery.DataSourceRequest?.Filters is not null)
        {
            foreach (var f in dataQuery.DataSourceRequest.Filters)
            {
                if (f is CompositeFilterDescriptor composite)
                {
                    foreach (var child in composite.FilterDescriptors)
                    {
                        filter.Add(child);
                    }
                }
                else
                {
                    filter.Add(f);
                }
            }
        }
        
        // Any simple filter with a DateTime value is used, whatever member it targets. A later >=
        // or <= filter overwrites an earlier one.
        var createdDates = filter
            .OfType<FilterDescriptor>()
            .Where(f => f.Value is DateTime)
            .ToList();

        DateTime? fromDate = null;
        DateTime? toDate = null;

        foreach (var fd in createdDates)
        {
            if (fd.Operator == FilterOperator.IsGreaterThanOrEqualTo)
            {
                fromDate = (DateTime)fd.Value;
            }

            if (fd.Operator == FilterOperator.IsLessThanOrEqualTo)
            {
                toDate = (DateTime)fd.Value;
            }
        }
        
        // The schedule definition must exist; a null from FirstOrDefault would make the
        // ExcludedDates access throw.
        var scheduleDefinition = 
                ((await context.ScheduleDefinition.GetAsync(scheduleDefinitionId)).Data.FirstOrDefault())!;
            
            // Excluded dates are compared by their date part only.
            var excludedDates = scheduleDefinition.ExcludedDates
                .Select(d => d.Date)
                .ToHashSet();
        
        // Only closed issues from the report rows are considered.
        var data = (await context.IssueRepository.GetReportData(dataQuery, group, subGroup,
            userId: userService.UserId, avoidHandlerRestriction: !userService.UserIsAgent(), accessLevels)).Where(x => x.ClosedDate != null).ToList();
        // Keeps closures on a non-excluded day whose time of day lies inside one of that weekday's
        // ranges, with inclusive ends. With a range of 08:00–16:00, a close at 16:00 counts and
        // one at 16:01 does not.
        var filteredData = data.Where(x =>
        {
            var dateTime = x.ClosedDate!.Value;

            // Skip excluded dates
            if (excludedDates.Contains(dateTime.Date))
                return false;

            // Get time ranges for that weekday
            var ranges = GetTimeRangesForDay(scheduleDefinition, dateTime.DayOfWeek);

            if (!ranges.Any())
                return false;

            var time = dateTime.TimeOfDay;

            // Check if time fits in any range
            return ranges.Any(tr => time >= tr.Start && time <= tr.End);
        }).ToList();

        var groupExpr = this.GroupExpr<ServiceDeskReportDataItem>(group, nameof(Issue.CreatedDate));
        var grouping = this.GroupWithSubgroups(filteredData, groupExpr, null);

        // Without date filters the range falls back to the closure dates. An empty filteredData
        // gives an empty result.
        if (filteredData.Count == 0)
            return new List<IssueDailyCloseAvgDto>();

        // A missing filter bound falls back to the earliest or latest counted closure date.
        var startDate = fromDate?.Date ?? filteredData.Min(x => x.ClosedDate!.Value.Date);
        var endDate = toDate?.Date ?? filteredData.Max(x => x.ClosedDate!.Value.Date);
        
        var workingDays = new List<DateTime>();

        // Counts the calendar days in the inclusive range that are not excluded and have at least
        // one time range. For example, Monday to Sunday with Monday–Friday ranges and an excluded
        // Wednesday gives 4.
        for (var d = startDate; d <= endDate; d = d.AddDays(1))
        {
            if (excludedDates.Contains(d))
                continue;

            var ranges = GetTimeRangesForDay(scheduleDefinition, d.DayOfWeek);
            if (ranges.Any())
            {
                workingDays.Add(d);
            }
        }

        var workingDaysCount = workingDays.Count;
        
        var result = grouping.Select(g =>
        {
            // closed is the number of items in the group; null Items counts as 0.
            var closed = g.Items?.Count ?? 0;
            
            // For group code 6, a Guid key is treated as a person id, and that person's absences
            // between startDate and endDate reduce the divisor.
            if (group == 6 && g.Key is Guid userId)
            {
                // Person absences
                var absences = context.PersonAbsenceRepository
                    .AllInRange(userId, startDate, endDate)
                    .GetAwaiter()
                    .GetResult()
                    .Data;

                // Expand absences into absent dates
                var absentDates = new HashSet<DateTime>();
                foreach (var ab in absences)
                {
                    // An absence without an end date covers only its start day. Each absent date
                    // enters a set once, so overlapping absences are not counted twice.
                    var current = ab.AbsenceStart.Date;
                    var end = ab.AbsenceEnd?.Date ?? current;

                    for (var d = current; d <= end; d = d.AddDays(1))
                        absentDates.Add(d);
                }

                // Remove absences:
                var presentDay = workingDaysCount - workingDays.Count(d => absentDates.Contains(d));
                
                // For example, 9 closures over 4 working days with 1 absent working day gives 9 /
                // 3 = 3.00. With no present days the result is 0.
                return new IssueDailyCloseAvgDto
                {
                    Group = GetGroupedFieldValue(g.Key, group).GetAwaiter().GetResult(),
                    GroupingObjectId = g.Key != null ? g.Key.ToString() : string.Empty,
                    Closed = closed,
                    Data = presentDay == 0 ? 0 : Math.Round(closed/(decimal)presentDay,2)
                };
                
            }
            
            // Other groups divide by all working days in the range; for example, 10 closures over
            // 4 days gives 2.5. With no working days the result is 0.
            return new IssueDailyCloseAvgDto
            {
                Group = GetGroupedFieldValue(g.Key, group).GetAwaiter().GetResult(),
                GroupingObjectId = g.Key != null ? g.Key.ToString() : string.Empty,
                Closed = closed,
                Data = workingDaysCount == 0 ? 0 : Math.Round(closed/(decimal)workingDaysCount,2)
            };
        }).ToList();

        return result;
    }

    /// <summary>
    /// Returns the time ranges in which the given weekday counts as working. A missing or
    /// non-working day gives none, an all-day day gives 00:00:00 to 23:59:59, and any other day
    /// gives its own ranges, or an empty list when those are null. Callers treat an empty result as
    /// a non-working day.
    /// </summary>
    internal static IEnumerable<ScheduleDayTimeRange> GetTimeRangesForDay(
        ScheduleDefinition schedule,
        DayOfWeek day)
    {
        var scheduleDay = GetScheduleDayForWeekday(schedule, day);
        if (scheduleDay == null)
            return Array.Empty<ScheduleDayTimeRange>();

        return scheduleDay.DayType switch
        {
            ScheduleDayType.NonWorking =>
                Array.Empty<ScheduleDayTimeRange>(),

            ScheduleDayType.AllDay =>
                new[]
                {
                    new ScheduleDayTimeRange
                    {
                        Start = TimeSpan.Zero,
                        End = new TimeSpan(23, 59, 59)
                    }
                },

            _ =>
                scheduleDay.TimeRanges ?? new List<ScheduleDayTimeRange>()
        };
    }
    
    /// <summary>
    /// Maps a weekday to the schedule's matching day property. The default arm is reached only for
    /// values outside the seven defined days.
    /// </summary>
    internal static ScheduleDay GetScheduleDayForWeekday(
        ScheduleDefinition schedule,
        DayOfWeek day)
    {
        return day switch
        {
            DayOfWeek.Monday    => schedule.Monday,
            DayOfWeek.Tuesday   => schedule.Tuesday,
            DayOfWeek.Wednesday => schedule.Wenesday,
            DayOfWeek.Thursday  => schedule.Thursday,
            DayOfWeek.Friday    => schedule.Friday,
            DayOfWeek.Saturday  => schedule.Saturday,
            DayOfWeek.Sunday    => schedule.Sunday,
            _ => null
        };
    }
}
