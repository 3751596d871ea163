/*
 * Builds report data from issue work logs and carries out inserts, time updates and deletes on
 * them. The time report loads work logs through GetWorkLogsForTimeReport and folds them into
 * distributor work logs. It spreads each one across the period, capped by business-day FTE
 * minutes, then sums the results by person, by issue and work type, and by reporter group into
 * flat ReportDataDto rows. The summary report resolves each report's data access level and either
 * runs a DataQuery through QueryReportData or gathers entities through GetWorkLogs. Both paths end
 * in GetWorkLogReportData, and Aggregate then sums the rows by field, category and date. Insert
 * and delete check the current work log data access levels before saving, while the time update
 * writes directly to the database.
 */
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services.ReportFilters;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportDefinition;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
{
    /// <summary>
    /// Narrows a work log query for one report. Only a report definition whose type system code is
    /// IssueWorkTypeWorkTimeSummary adds a filter, keyed by the grouping and sub-grouping object
    /// ids. Any other type, a null id or an id with no matching definition returns the query
    /// unchanged.
    /// </summary>
    public async Task<IQueryable<IssueWorkLogEF>> BuildReportQuery(
        Guid? reportId,
        IQueryable<IssueWorkLogEF> query,
        string reportGroupingObjectId,
        string reportSubGroupingObjectId)
    {
        var reportFilter = new ReportFilterBuilder(_context);

        // Reads only the id, type system code and chart type without tracking, so the lookup stays
        // one narrow query.
        var reportType = await _context.ReportDefinition
                .AsNoTracking()
                .Select(x => new
                {
                    x.Id,
                    x.ReportDefinitionType.SystemCode,
                    x.ChartType
                })
                .FirstOrDefaultAsync(x => x.Id == reportId);

        if (reportType == null) return query;

        if (reportType.SystemCode == SystemReportDefinitionTypeCode.IssueWorkTypeWorkTimeSummary)
        {
            // This line is reached only after a row matched reportId, so reportId holds a value
            // here.
            return reportFilter.BuildIssueWorkTypeWorkTimeSummaryFilter(query, reportId.Value, reportGroupingObjectId, reportSubGroupingObjectId);
        }

        return query;
    }

    /// <summary>
    /// Produces one flat list of rows for the time report, in three blocks: per-person totals
    /// without a date, per-issue rows per date, and per-reporter-group rows per date. Each block is
    /// built from the same date-merged distributed work logs.
    /// </summary>
    public async Task<List<ReportDataDto>> BuildWorkLogTimeReport(
        Guid reportDefinitionId,
        DateTime? overrideStartDate,
        DateTime? overrideEndDate)
    {
        var worklogsData = new List<ReportDataDto>();

        // The returned query is not yet executed; it runs once the filters and ordering below are
        // enumerated.
        var worklogs = await GetWorkLogsForTimeReport(_context, reportDefinitionId, overrideStartDate, overrideEndDate);

        //Preparing worklogs for time distribution
        var maxDistributionTime = 480;  //expected working day time, fulltime equivalent (FTE); in minutes

        // Without overrides the window is the last 30 days up to now; GetWorkLogsForTimeReport
        // picks its own defaults for the database filter.
        var startDate = overrideStartDate ?? DateTime.Now.AddDays(-30);
        var endDate = overrideEndDate ?? DateTime.Now;

        // A start carrying any time of day is cut back to midnight of that day, so a start at
        // 14:30 becomes 00:00 and the whole first day counts.
        if (startDate.TimeOfDay.Ticks != 0) startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day);   //Corrects percision errors of parsed DateTime, but will not override any parsed dates with a time different from start of day
        // An end at exactly midnight is moved to 23:59:59 of the same day, so that day is
        // included; an end with any other time is kept.
        if (endDate.TimeOfDay.Ticks == 0) endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59); //Corrects missing errors of parsed DateTime, but will not override any parsed dates with a time different from defatul time

        var periodDays = (endDate - startDate).TotalDays;
        // For example, a Monday-to-Friday window gives 5 business days, and maxPeriodTime becomes
        // 5 × 480 = 2400 minutes.
        var periodBusinessDays = CalculateBusinessDays(startDate, endDate);

        var maxPeriodTime = periodBusinessDays * maxDistributionTime;   //Max FTE worktime which could be assigned to the issue for the period (in minutes)

        // The filter and ordering run in the database; the fold after AsEnumerable runs in memory.
        // Excluding a null WorkStop makes the WorkStop! cast below hold.
        var worklogsCompletedAggregated = worklogs
            .Where(x => x.WorkStart != DateTime.MinValue && x.WorkStop != null)
            .OrderBy(x => x.Issue.ProjectInternalId)
            .ThenBy(x => x.Issue.IssueInternalIdNo)
            .AsEnumerable()
            .Aggregate(new List<WorkLogWorkTimeDistributor.WorkLog>(), (curr, x) =>
            {
                //Using DateTime objects to avoid timezone/daystart issues and value loss
                var logDayAccessLevel = new WorkLogWorkTimeDistributor.WorkLogDayAccessLevel(
                    x.WorkStart.TimeOfDay,
                    ((DateTime)x.WorkStop!).TimeOfDay.TotalSeconds,
                    x.AssigneeWorkDayConfiguration.AccessLevelWeight);

                // Rows sharing a work log Id fold into a single distributor entry, each row adding
                // one day segment. Every lookup scans the list, so the work grows with the square
                // of the row count.
                var existingEntry = curr.FirstOrDefault(y => y.WorkLogId == x.Id);
                if (existingEntry is not null)
                {
                    existingEntry.AddWorkLog(logDayAccessLevel);
                }
                else
                {
                    // The constructor takes ids and names from the work log, its Assignee, its
                    // Issue and the Reporter; AssignMappedProperties then copies further mapped
                    // values onto the new object.
                    var worklog = x.AssignMappedProperties(new WorkLogWorkTimeDistributor.WorkLog(
                            x.Id,
                            x.ReportDate,
                            x.TimeStamp,
                            x.AssigneeId,
                            x.Assignee.FullName,
                            x.Assignee.AssigneeGroup?.Name,
                            x.Issue.ProjectInternalId,
                            x.Issue.IssueInternalIdNo,
                            x.Issue.ReporterId,
                            x.Issue.Reporter.FullName,
                            x.Reporter.ReporterGroup?.Name,
                            x.ReportDescription));
                    worklog.AddWorkLog(logDayAccessLevel);

                    curr.Add(worklog);
                }

                return curr;
            });

        var worklogsDistributed = new List<WorkLogWorkTimeDistributor.WorkLogDistributed>();
        foreach (var worklog in worklogsCompletedAggregated)
        {
            // Each work log is spread over the normalized startDate–endDate window with the period
            // FTE cap, and can yield several distributed entries.
            worklogsDistributed.AddRange(WorkLogWorkTimeDistributor.DistributeWorkLog(worklog, startDate, endDate, maxPeriodTime));
        }

        // Merges distributed entries that share both a date and a work log id, so each work log
        // has at most one entry per date.
        var worklogsAggregatedByDate = worklogsDistributed
            .Aggregate(new List<WorkLogWorkTimeDistributor.WorkLogDistributed>(), (curr, x) =>
            {
                var existingEntry = curr.FirstOrDefault(y =>
                    y.DistributedDate == x.DistributedDate &&
                    y.WorkLogId == x.WorkLogId);

                if (existingEntry != null)
                {
                    existingEntry.AddWorkLog(x);
                }
                else
                {
                    curr.Add(x);
                }

                return curr;
            });

        // Calculate aggregation per Person
        var calculatePerPerson = true;
        // Groups first by AssigneeId and then by assignee group and name, summing
        // ReportedMinutesTotal across every per-date summary. Two assignees with the same name and
        // group therefore end up as one row.
        var worklogsAggregatedByPerson = calculatePerPerson ?
            worklogsAggregatedByDate
                .Aggregate(new List<WorkLogWorkTimeDistributor.WorkLogsPersonAggregated>(), (curr, x) =>
                {
                    var existingEntry = curr.FirstOrDefault(y => y.Id == x.WorklogDTO.AssigneeId);

                    if (existingEntry == null)
                    {
                        existingEntry = new WorkLogWorkTimeDistributor.WorkLogsPersonAggregated(
                            x.WorklogDTO.AssigneeId,
                            x.WorklogDTO.AssigneeName,
                            x.WorklogDTO.AssigneeGroup,
                            []);

                        curr.Add(existingEntry);
                    }

                    existingEntry.AddAggregationData(x);

                    return curr;
                })
                .GroupBy(x => new
                {
                    x.AssigneeGroup,
                    x.AssigneeName
                })
                .Select(x => new
                {
                    x.Key.AssigneeGroup,
                    Time = x.SelectMany(y => y.WorklogSummaryPerDate).Sum(y => y.ReportedMinutesTotal),
                    AssigneePerson = x.Key.AssigneeName
                })
                .ToList()
            : null;

        // Calculate aggregation per WorklogType
        var calculatePerWorklogType = true;
        var worklogsAggregatedByWorklogType = calculatePerWorklogType ?
            worklogsAggregatedByDate
                .Aggregate(new List<WorkLogWorkTimeDistributor.WorkLogsWorklogTypeAggregated>(), (curr, x) =>
                {
                    // First stage: one bucket for each combination of project, issue and work log
                    // type.
                    var existingEntry = curr.FirstOrDefault(y =>
                            y.ProjectId == x.WorklogDTO.ProjectId
                            && y.IssueId == x.WorklogDTO.IssueInternalId
                            && x.WorklogDTO.WorklogTypeId == y.WorklogTypeId);

                    if (existingEntry == null)
                    {
                        existingEntry = new WorkLogWorkTimeDistributor.WorkLogsWorklogTypeAggregated(
                            x.WorklogDTO.WorklogTypeId,
                            x.WorklogDTO.WorklogTypeName,
                            x.WorklogDTO.ProjectId,
                            x.WorklogDTO.IssueInternalId,
                            [],
                            0);

                        curr.Add(existingEntry);
                    }

                    existingEntry.AddAggregationData(x);

                    return curr;
                })
                .Aggregate(new List<WorkLogWorkTimeDistributor.WorkLogsWorklogTypeAggregated
                    >(), (curr, x) =>
                    {
                        // Second stage: buckets for the same project and issue are combined across
                        // work log types through AddAggregationPerWorklogType, and the new bucket
                        // carries no type id or name.
                        var existingEntry = curr.FirstOrDefault(y => y.ProjectId == x.ProjectId && y.IssueId == x.IssueId);
                        if (existingEntry == null)
                        {
                            existingEntry = new WorkLogWorkTimeDistributor.WorkLogsWorklogTypeAggregated(
                                null,
                                null,
                                x.ProjectId,
                                x.IssueId,
                                [],
                                0
                            );

                            curr.Add(existingEntry);
                        }

                        existingEntry.AddAggregationPerWorklogType(x);

                        return curr;
                    }
                )
                .GroupBy(x => x.IssueId)
                .Select(x => new
                {
                    ProjectId = x.Key,
                    Summary = x.First().WorklogSummaryPerDate
                })
                .ToList() : null;

        // Calculate aggregation per Organization
        var calculatePerReporterOrg = true;
        // One bucket per reporter group, compared by value, so a null group forms a bucket of its
        // own; Days flattens that bucket's per-date summaries.
        var worklogsAggregatedByOrganization = calculatePerReporterOrg ?
            worklogsAggregatedByDate
                .Aggregate(new List<WorkLogWorkTimeDistributor.WorkLogsOrganizationAggregated>(), (curr, x) =>
                {
                    var existingEntry = curr.FirstOrDefault(y => y.ReporterGroup == x.WorklogDTO.ReporterGroup);

                    if (existingEntry == null)
                    {
                        existingEntry = new WorkLogWorkTimeDistributor.WorkLogsOrganizationAggregated(
                            x.WorklogDTO.ReporterGroup,
                            []);

                        curr.Add(existingEntry);
                    }

                    existingEntry.AddAggregationData(x);

                    return curr;
                })
                .GroupBy(x => new
                {
                    x.ReporterGroup,
                })
                .Select(x => new
                {
                    x.Key.ReporterGroup,
                    Days = x.SelectMany(y => y.WorklogSummaryPerDate)
                })
                .ToList()
        : null;

        // Rows are added in a fixed order: person totals first, then issue rows, then
        // reporter-group rows.
        worklogsData = [];

        worklogsAggregatedByPerson?.ForEach(x =>
        {
            // Person rows set no Date, because each holds a total over the whole period.
            worklogsData.Add(new ReportDataDto
            {
                CategoryField = x.AssigneeGroup,
                Field = x.AssigneePerson,
                Data = x.Time
            });
        });

        worklogsAggregatedByWorklogType?.ForEach(x =>
        {
            // CategoryField gets the work log type name only when ReportedMinutesTotal divided by
            // the number of date-merged entries, times 100, equals exactly 100. With 4 entries, 4
            // minutes gives 100 and keeps the name, while 3 minutes gives 75 and yields "Other".
            x.Summary
                .Select(x => new ReportDataDto
                {
                    CategoryField = (double)x.ReportedMinutesTotal / worklogsAggregatedByDate.Count * 100 == 100 ? x.WorklogTypeName : "Other",
                    Field = "Issue " + x.IssueId,
                    Date = x.ReportedDate,
                    Data = x.ReportedMinutesTotal
                })
                .ToList()
                .ForEach(worklogsData.Add);
        });

        worklogsAggregatedByOrganization?.ForEach(x =>
        {
            // Reporter-group rows use the summary's own ReporterGroup as Field and leave
            // CategoryField null.
            x.Days.Select(x => new ReportDataDto
            {
                Field = x.ReporterGroup,
                CategoryField = null,
                Date = x.ReportedDate,
                Data = x.ReportedMinutesTotal
            })
                .ToList()
                .ForEach(worklogsData.Add);
        });

        return worklogsData;
    }

    /// <summary>
    /// Combines several report definitions over one date range. Each report contributes either
    /// DataQuery results or raw work logs filtered by its data access level. The rows from both
    /// paths are then summed per field, category and date.
    /// </summary>
    public async Task<List<ReportDataDto>> BuildWorkLogSummaryReport(
        PelbefenContextBase context,
        List<Guid> reportIds,
        DateTime startDate,
        DateTime endDate,
        bool dataQueryApplial,
        bool aggregatePerson,
        bool aggregateWorklogType,
        bool aggregateProject,
        bool aggregateReporterOrganization,
        bool useUserMultiplier)
    {
        // Here we can filter by projecttype or other object properties to create a specific report/summary.
        var reportFilter = new ReportFilterBuilder(_context);

        // The split query loads each definition's config in a separate SQL statement instead of
        // one joined result.
        var reports = await context.ReportDefinition
            .AsNoTracking()
            .Where(x => reportIds.Contains(x.Id))
            .Include(x => x.ReportDefinitionConfig)
            .AsSplitQuery()
            .ToListAsync();

        var reportData = new List<ReportDataDto>();
        
        var worklogs = new List<IssueWorkLogEF>();

        Guid? projecTypeReferenceId = null;

        foreach (var report in reports)
        {
            var dataAccessLevelId = reportFilter.GetFilterValueDAL(report);
            // Any report whose data access level cannot be resolved aborts the whole summary with
            // an exception.
            var accessLevel = await DataAccessLevels.GenericGetDataAccessLevel<WorkLogDataAccessLevel>(_context, dataAccessLevelId);

            if (accessLevel is null)
            {
                throw new NullReferenceException($"Could not find DataAccessLevel filter with requested Id {dataAccessLevelId}.");
            }

            // In the DataQuery path, each report turns into rows right away, and this report's
            // worklogs are not collected.
            if (dataQueryApplial)
            {
                var dataQuery = CreateDataQuery(context, reportFilter, report);

                reportData.AddRange(await QueryReportData(
                        context,
                        dataQuery,
                        startDate,
                        endDate,
                        accessLevel));
            }
            else
            {
                // Work logs are appended per report with no de-duplication, so a log matched by
                // two reports is counted twice.
                worklogs = worklogs.Concat(await GetWorkLogs(_context, accessLevel)).ToList();
            }

            // Here we set the summarize value of the Project which this report is based upon to determine which perspective we are showing.
            if (projecTypeReferenceId is null)
            {
                // The project type is taken only from a report that does not filter on the issue's
                // ProjectInternalId. Once a report supplies a TypeId filter value, later reports
                // no longer change it.
                if (!DataQueryHelpers.GetReportConfigProjectTypeFilterValues(report.ReportDefinitionConfig).Any(x => x.Field == nameof(IssueWorkLogEF.Issue) + "." + nameof(IssueEF.ProjectInternalId)))
                {
                    projecTypeReferenceId = DataQueryHelpers.GetReportConfigProjectTypeFilterValues(report.ReportDefinitionConfig).FirstOrDefault(x => x.Field == nameof(IssueWorkLogEF.Issue) + "." + nameof(IssueEF.TypeId))?.Value;
                }
            }
        }

        // Collected work logs are converted all at once, with the project type found above.
        if (worklogs.Count != 0)
        {
            var worklogDtos = GetWorkLogDtos(worklogs);

            reportData.AddRange(await GetWorkLogReportData(
                    _context,
                    worklogDtos,
                    projecTypeReferenceId,
                    startDate,
                    endDate));
        }

        if (reportData is null || reportData.Count == 0)
        {
            return [];
        }

        // Rows are ordered by date before grouping, so each group's output follows the order in
        // which its first date appears.
        var result = Aggregate(
            reportData.OrderBy(x => x.Date),
            aggregatePerson,
            aggregateWorklogType,
            aggregateReporterOrganization,
            useUserMultiplier);

        return result;
    }

    /// <summary>
    /// Applies the filter values of one data access level to the base work log query and loads the
    /// matching entities.
    /// </summary>
    private async Task<List<IssueWorkLogEF>> GetWorkLogs(
        PelbefenContextBase context,
        WorkLogDataAccessLevel dataAccessLevel)
    {
        var WorkLogFilters = dataAccessLevel.GetReportFilterDataAccessLevelValues();

        var workLogQuery = BuildWorkLogQuery(context);
        workLogQuery = ReportFilterBuilder.BuildReportQuery(workLogQuery, WorkLogFilters);

        return await workLogQuery.ToListAsync();
    }

    public async Task<DataAccessResult<IssueWorkLogDto>> InsertIssueWorkLog(
        IssueWorkLogDto worklogDto)
    {
        // A new mapper is built from the work log mapper configuration on each call.
        var mapper = new Mapper(MapperConfigHelper.GetIssueWorklogMapperConfig());

        var entity = mapper.Map<IssueWorkLogEF>(worklogDto);

        var result = new DataAccessResult<IssueWorkLogDto>();

        var accessLevels = await DataAccessLevels.GetDataAccessLevels<WorkLogDataAccessLevel>(_context);

        // The mapped entity must pass create access under the current work log access levels;
        // otherwise nothing is saved and the result carries one error.
        if (!DataAccessLevels.ValidateRequest(accessLevels, AccessModifierPermissions.CreateAccess, entity))
        {
            result.AddError("Posted work log data was not valid.");
            return result;
        }

        _context.IssueWorkLog.Add(entity);
        // RecordsAffected counts every row that SaveChangesAsync writes.
        result.RecordsAffected = await _context.SaveChangesAsync();

        return result;
    }

    public async Task<DataAccessResult<IssueWorkLogDto>> UpdateWorkLogTime(
        Guid worklogId,
        DateTime workStop,
        int workTime)
    {
        // ExecuteUpdateAsync sends a single UPDATE straight to the database without loading the
        // entity. Instances already tracked by the context keep their old values.
        int rowsAffected = await _context.IssueWorkLog
            .Where(x => x.Id == worklogId)
            .ExecuteUpdateAsync(x => x
            .SetProperty(x => x.WorkStop, workStop)
            .SetProperty(x => x.WorkTime, workTime));

        // Return an error if no rows were updated (e.g., invalid id)
        var result = new DataAccessResult<IssueWorkLogDto>();
        // A count of zero means no row had this id; the result then carries an error along with
        // RecordsAffected 0.
        if (rowsAffected == 0)
        {
            result.AddError($"No work log found with Id {worklogId}.");
        }

        result.RecordsAffected = rowsAffected;
        return result;
    }

    /// <summary>
    /// Loads the work log and checks delete access under the current work log access levels before
    /// removing it through DeleteWorkLog. A missing id and a denied check each return one error.
    /// </summary>
    public async Task<DataAccessResult<IssueWorkLogDto>> DeleteIssueWorkLog(
        Guid worklogId,
        Guid? worklogTypeId)
    {
        var entity = await _context.IssueWorkLog
            .FirstOrDefaultAsync(x => x.Id == worklogId);

        var result = new DataAccessResult<IssueWorkLogDto>();

        if (entity == null)
        {
            result.AddError($"Could not find matching Id for worklog: {worklogId}.");
            return result;
        }

        var accessLevels = await DataAccessLevels.GetDataAccessLevels<WorkLogDataAccessLevel>(_context);

        if (DataAccessLevels.ValidateRequest(accessLevels, AccessModifierPermissions.DeleteAccess, entity))
        {
            // DeleteWorkLog looks the row up again by id; the context returns the entity it is
            // already tracking.
            return await DeleteWorkLog(entity.Id);
        }

        result.AddError("You dont have access to delete this work log.");

        return result;
    }

    /// <summary>
    /// Method handling work log record deletion
    /// </summary>
    /// <param name="worklogId">Work log to be deleted - Required</param>
    /// <returns>Result of deletion operation</returns>
    private async Task<DataAccessResult<IssueWorkLogDto>> DeleteWorkLog(Guid worklogId)
    {
        var result = new DataAccessResult<IssueWorkLogDto>();

        // A missing row returns an error and leaves the context untouched.
        var worklogEF = await _context.IssueWorkLog.FirstOrDefaultAsync(x => x.Id == worklogId);

        if (worklogEF == null)
        {
            result.AddError($"Could not find worklog with ID {worklogId}");
            return result;
        }

        // On success the result carries no error, and RecordsAffected keeps its default.
        _context.IssueWorkLog.Remove(worklogEF);
        var rowsAffected = await _context.SaveChangesAsync();

        return result;
    }

    /// <summary>
    /// Method handling work log record deletion
    /// </summary>
    /// <param name="worklogEF">Work log to be deleted - Required</param>
    /// <returns>Result of deletion operation</returns>
    private async Task<DataAccessResult<IssueWorkLogDto>> DeleteIssueWorkLog(IssueWorkLogEF worklogEF)
    {
        var result = new DataAccessResult<IssueWorkLogDto>();

        _context.IssueWorkLog.Remove(worklogEF);
        var rowsAffected = await _context.SaveChangesAsync();

        return result;
    }

    /// <summary>
    /// Method used to create DataQuery object for use in report data fetching process
    /// </summary>
    /// <param name="context">Instance of PelbefenContextBase - Required</param>
    /// <param name="reportFilter">Instance of ReportFilterBuilder - Required</param>
    /// <param name="report">Report definition (ReportDefinitionEF) instance - Required</param>
    /// <returns>Instance of DataQuery type</returns>
    private DataQuery CreateDataQuery(
        PelbefenContextBase context,
        ReportFilterBuilder reportFilter,
        ReportDefinitionEF report)
    {
        // The work log filter comes from the report's config, and the project filters are combined
        // under AND logic in FilterModel.
        var workLogFilterValues = reportFilter.GetFilterValueForDataQuery<IFilterConfigType>(
            report.ReportDefinitionConfig);

        var projectFilterValues = reportFilter.GetProjectFilterValueForDataQuery<IFilterConfigType>(report);

        // all the necessary data will be overwriten during data query execution
        // our task is to setup entity and values
        return new DataQuery
        {
            Start = 1,
            Take = int.MaxValue,
            Entity = DataQueryHelpers.GetEntityNamespaceName<IssueWorkLogEF>(),
            Filter = workLogFilterValues!,
            FilterModel = new PelbefenFilterModel
            {
                Logic = DataQueryHelpers.LogicAnd,
                Filters = projectFilterValues.Values
            }
        };
    }

    /// <summary>
    /// Method used to execute the DataQuery query and process query result
    /// </summary>
    /// <param name="context">Instance of PelbefenContextBase - Required</param>
    /// <param name="dataQuery">Instance of DataQuery - Required</param>
    /// <param name="startDate">>Report start date - Required</param>
    /// <param name="endDate">Report end date - Required</param>
    /// <param name="dataAccessLevel">DataAccessLevel to be used during data fetching - Required</param>
    private async Task<List<ReportDataDto>> QueryReportData(
        PelbefenContextBase context,
        DataQuery dataQuery,
        DateTime startDate,
        DateTime endDate,
        WorkLogDataAccessLevel? dataAccessLevel)
    {
        // With no data access level the DataQuery runs unrestricted; otherwise it is limited to
        // rows the level grants read access to.
        var queryResult = dataAccessLevel == null ?
            await DataQueries.ExecuteDataQuery<IssueWorkLogEF>(_context, dataQuery) :
            await DataQueries.ExecuteDataQueryDAL<IssueWorkLogEF, WorkLogDataAccessLevel>(
                _context,
                dataQuery,
                dataAccessLevel,
                AccessModifierPermissions.ReadAccess);

        var mappingConfig = MapperConfigHelper.GetIssueWorklogMapperConfig();

        // ProjectTo maps to IssueWorkLogDto inside the SQL query, so only the mapped columns are
        // read.
        var workLogs = await queryResult.Query
            .ProjectTo<IssueWorkLogDto>(mappingConfig)
            .ToListAsync();

        // A null project type is passed, so the work type lookup is not narrowed to one project
        // type.
        return await GetWorkLogReportData(
            _context,
            workLogs,
            projectTypeId: null,
            startDate,
            endDate);
    }

    /// <summary>
    /// Method used to aggregate and prepare report data for response
    /// </summary>
    /// <param name="reportData">Data to be aggregated - Required</param>
    /// <param name="aggregatePerson">Flag determining if person should be aggregated</param>
    /// <param name="aggregateWorklogType">Flag determining if work log type should be aggregated</param>
    /// <param name="aggregateReporterOrganization">Flag determining if reporter organization should be aggregated</param>
    /// <param name="useUserMultiplier">Flag, determining whether account's FTE should be used</param>
    private List<ReportDataDto> Aggregate(
        IOrderedEnumerable<ReportDataDto> reportData,
        bool aggregatePerson,
        bool aggregateWorklogType,
        bool aggregateReporterOrganization,
        bool useUserMultiplier)
    {
        // Rows with the same Field, CategoryField and Date merge into one row whose Data is the
        // sum. For example, two rows with 30 and 45 for the same person and day become a single
        // row with 75.
        var aggregationResult = reportData
            .GroupBy(x => new
            {
                x.Field,
                x.CategoryField,
                x.Date
            })
            .Select(x => new ReportDataDto
            {
                Field = x.Key.Field,
                CategoryField = x.Key.CategoryField,
                Date = x.Key.Date,
                Data = x.Sum(y => y.Data)
            })
            .ToList();

        return aggregationResult;
    }

    /// <summary>
    /// Turns work log DTOs into report rows whose work type categories come from the configured
    /// work types, and returns them ordered by date. An empty input returns an empty list without
    /// loading any work types.
    /// </summary>
    private async Task<List<ReportDataDto>> GetWorkLogReportData(
        AbstractContext context,
        IList<IssueWorkLogDto> workLogs,
        Guid? projectTypeId,
        DateTime startDate,
        DateTime endDate)
    {
        var result = new List<ReportDataDto>();

        if (workLogs.Count == 0)
        {
            return result;
        }

        // Work types are loaded once for all logs. The empty list and projectTypeId narrow the
        // lookup.
        var workTypes = await GetWorkTypesByProjectTypesStatic(context.ConfigurationContext, [], projectTypeId);

        // For each log, the loop runs once per day from the later of ReportDate and startDate
        // through endDate; if endDate is two whole days after that start, it runs three times. A
        // null ReportDate starts the loop at startDate, but the check below then adds nothing.
        foreach (var log in workLogs)
        {
            //Here we want to find all worklog dates from the log, up to and including until endDate. We then correct the dates below.

            for (DateTime start = log.ReportDate > startDate ? log.ReportDate : startDate; start <= endDate; start = start!.AddDays(1))
            {
                var reportDto = log.AssignToReportDataDto();

                // A log whose WorkTypeId matches no loaded work type passes null on to the
                // categorization.
                var workType = workTypes.Find(x => x.Id == log.WorkTypeId);

                //Only create report data if a set date is available
                if (log.ReportDate != null)
                {
                    // The categorization gets the report's startDate and endDate rather than the
                    // loop's current day.
                    var rdd = reportDto.AssignWorkTypeCategorization(workType, startDate, endDate);

                    //Corrects attempts to submit ReportDataDto instances with identically start and end dates by setting end date data to 0
                    if (startDate == endDate && DateTime.Compare(rdd.Date, endDate) != 0) rdd.Data = 0;

                    result.Add(rdd);
                }
            }
        }

        // The final ordering by date interleaves rows from all logs.
        return result.OrderBy(x => x.Date).ToList();
    }

    /// <summary>
    /// Method used to calculate number of work days in a given period
    /// </summary>
    /// <param name="from">Start of the period - Required</param>
    /// <param name="to">End of the period - Required</param>
    private static int CalculateBusinessDays(
        DateTime from,
        DateTime to)
    {
        // Counts weekdays from from through to, one day at a time. A from later than to gives 0.
        // When to is 23:59:59 and from is midnight, the last day counts as well.
        var totalDays = 0;
        for (var date = @from; date <= to; date = date.AddDays(1))
        {
            if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                totalDays++;
        }

        return totalDays;
    }

    /// <summary>
    /// Builds, without executing it, the work log query for a time report. The query applies the
    /// report's work log filters plus a date window taken from the filter's WorkStart and WorkStop
    /// values when present, and from the overrides or defaults otherwise.
    /// </summary>
    public static async Task<IQueryable<IssueWorkLogEF>> GetWorkLogsForTimeReport(
          PelbefenContextBase context,
          Guid reportDefinitionId,
          DateTime? overrideStartDate,
          DateTime? overrideEndDate)
    {
        var report = await context.ReportDefinition
            .AsNoTracking()
            .Include(x => x.ReportDefinitionConfig)
            .Where(x => x.Id == reportDefinitionId)
            .FirstOrDefaultAsync();

        // Both a missing report definition and an unresolved data access level stop the report
        // with an exception.
        if (report == null)
        {
            throw new NullReferenceException("ReportFilterBuilder.GetWorkLogsForTimeReport: No ReportDefinition found with matching ID");
        }

        var dataAccessLevelId = DataQueryHelpers.GetReportFilterValueDAL(report.ReportDefinitionConfig);
        var dataAccessLevel = await DataAccessLevels
            .GenericGetDataAccessLevel<WorkLogDataAccessLevel>(context, dataAccessLevelId);

        if (dataAccessLevel is null)
        {
            throw new NullReferenceException("Worklog: Could not find DataAccessLevel filter with requested Id.");
        }

        // The null-forgiving use below expects the report to always yield a work log filter.
        var workLogFilter = DataQueryHelpers.GetWorkLogFilterValuesFromReport(report);

        //Try to find start and end date from DataQueryFilter and otherwise use user inputted dates.
        DateTime? dataQueryStartDate = workLogFilter!.TryRequestSearchInsideFilters(nameof(IssueWorkLogEF.WorkStart),
            out Pelbefen.Utilities.DataQueries.Filter? startDateFilter) ?
                (DateTime)startDateFilter!.Value : overrideStartDate ?? DateTime.Now.AddDays(-30);
        // A WorkStop value in the filter takes priority over overrideEndDate; with neither, the
        // window ends one day after now, so work logged today is included.
        DateTime? dataQueryEndDate = workLogFilter!.TryRequestSearchInsideFilters(nameof(IssueWorkLogEF.WorkStop),
            out Pelbefen.Utilities.DataQueries.Filter? endDateFilter) ?
                (DateTime)endDateFilter!.Value : overrideEndDate ?? DateTime.Now.AddDays(1);

        var workLogQuery = BuildWorkLogQuery(context);
        using var reportFilterBuilder = new ReportFilterBuilder(context);
        // The report's own work log filters are applied first, and the date window is layered on
        // top.
        var reportWorkLogs = ReportFilterBuilder.BuildReportQuery(workLogQuery, workLogFilter);
        reportWorkLogs = reportFilterBuilder.BuildWorkLogReportQuery(reportWorkLogs, dataQueryStartDate, dataQueryEndDate);

        return reportWorkLogs;
    }
}
