/*
 * Reads and reports on issue work logs through EF Core. Most list and report queries start from
 * CreateBaseQueryForGetAll, which drops logs on removed issues and, when access levels are given,
 * narrows the rows with the work-log access specification. Callers' DataQuery is then applied
 * either by the base GetAllAsync or, for report rows, by FilterReportRows. Report sums are grouped
 * in memory after the rows are loaded. Stopping a log is delegated to an IssueDAORepository built
 * on the same context and mapper, so both repositories share one EntityContext.
 */
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.WorkLogs;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.Reports;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueWorkLogDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>(context, mapper)
{
    private const string HORIZON_FILTER = "HorizonFilter";
    private const string ATTRIBUTES = "Attributes";
    /// <summary>
    /// Built from the constructor's context and mapper, so work done through it (StopWorklog) goes
    /// through this repository's EntityContext.
    /// </summary>
    private readonly IssueDAORepository _issueRepository = new(context, mapper);

    /// <summary>
    /// Supplies the work-log DbSet that the queries in this class start from.
    /// </summary>
    protected override DbSet<IssueWorkLogEF> GetEntityRepository()
    {
        return _context.IssueWorkLogs;
    }

    public Task<DataAccessResult<IssueWorkLog>> GetAsNoTrackingAsync(Guid id)
    {
        // No tracking, so the returned entity is detached from the context and changes to it are
        // not saved by SaveChanges; an empty DataQuery adds no grid filtering or paging.
        var query = GetEntityRepository().AsNoTracking();
        return base.GetAsync(query, id, new DataQuery());
    }

    public virtual Task<DataAccessResult<IssueWorkLog>> GetAllAsync(DataQuery dataQuery, Guid? issueId = null, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        var query = CreateBaseQueryForGetAll(accessLevels);

        // Logs without a Person are left out in both branches; a null issueId lists logs of every
        // issue the base query allows.
        return issueId is null 
            ? GetAllAsync(query.Where(x => x.Person != null), dataQuery)
            : GetAllAsync(query.Where(x => x.IssueId == issueId && x.Person != null), dataQuery);
    }

    public Task<DataAccessResult<IssueWorkLog>> GetAllRunningForUserAsync(Guid userId)
    {
        IQueryable<IssueWorkLogEF> query = GetEntityRepository();
        // A running log is one with no WorkStop yet; this query is tracked and skips the
        // removed-issue and access-level filters of the base query.
        query = query.Where(x => x.PersonId == userId && x.WorkStop == null);
        return base.GetAllAsync(query, new DataQuery());
    }

    public Task<DataAccessResult<IssueWorkLog>> GetAllRunningForIssue(Guid issueId)
    {
        IQueryable<IssueWorkLogEF> query = GetEntityRepository();
        // Like GetAllRunningForUserAsync but scoped by issue; the query is tracked, so the
        // returned logs can be changed and saved.
        query = query.Where(x => x.IssueId == issueId && x.WorkStop == null);
        return base.GetAllAsync(query, new DataQuery());
    }

    private IQueryable<IssueWorkLogEF> CreateBaseQueryForGetAll(List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        // An issue counts as removed here only when both RemovedDate and RemovedById are set; e.g.
        // a RemovedDate with a null RemovedById still keeps its logs.
        IQueryable<IssueWorkLogEF>? query = GetEntityRepository()
            .Where(x => x.Issue.RemovedDate == null || x.Issue.RemovedById == null);

        if (accessLevels != null)
        {
            // The specification is applied as an expression so the access check is translated into
            // the SQL query rather than run in memory.
            WorkLogAccessibleSpecification? specification = new(accessLevels);
            query = query.Where(specification.ToExpression());
        }
        
        return query;
    }

    public async Task<List<IssueWorkLogProtocolDto>> GetWorkLogProtocolList(List<Guid> issueIds, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        // issueIds.Contains becomes a SQL IN list; a log without PersonId gets an empty PersonName
        // instead of null.
        return await CreateBaseQueryForGetAll(accessLevels)
            .Where(x => issueIds.Contains(x.IssueId))
            .Select(x => new IssueWorkLogProtocolDto
            {
                WorkTime = x.WorkTime,
                PersonName = x.PersonId.HasValue ? x.Person.FirstName + " " + x.Person.LastName : "",
                WorkDate = x.WorkDate,
                CreatedAt = x.CreatedAt
            })
            .ToListAsync();
    }

    public async Task<List<Guid>> GetAllRunningWorkLogIdsForIssue(Guid issueId)
    {
        // Reads straight from the DbSet, so running logs of removed issues are included too.
        return await GetEntityRepository()
            .Where(x => x.IssueId == issueId && x.WorkStop == null)
            .Select(x => x.Id)
            .ToListAsync();
    }

    public async Task<int> StopWorklog(Guid worklogId)
    {
        try
        {
            // Success returns 1 and any exception returns -1; the message only reaches
            // Debug.WriteLine, which writes only in builds with DEBUG defined.
            await _issueRepository.StopWorkLog(worklogId);
            return 1;
        }
        catch (Exception e)
        {
            Debug.WriteLine("StopWorkLog" + e.Message);
        }

        return -1;
    }

    public async Task<DateTime> GetWorkLogWorkDate(Guid worklogId)
    {
        // With no log of that id, FirstOrDefaultAsync yields default(DateTime), i.e.
        // DateTime.MinValue, not an error.
        return await _context.IssueWorkLogs
            .Where(x => x.Id == worklogId)
            .Select(x => x.WorkDate)
            .FirstOrDefaultAsync();
    }

    public async Task<int> GetWorkLogWorkTime(Guid worklogId)
    {
        // A missing log gives 0, the same as a log with zero work time.
        return await _context.IssueWorkLogs
            .Where(x => x.Id == worklogId)
            .Select(x => x.WorkTime)
            .FirstOrDefaultAsync();
    }

    public async Task<string?> GetWorkLogPersonName(Guid worklogId)
    {
        // The projection is Guid?, so a missing log yields null; Guid.Empty is then treated the
        // same as no person.
        Guid? personId = await _context.IssueWorkLogs
            .Where(x => x.Id == worklogId)
            .Select(x => x.PersonId)
            .FirstOrDefaultAsync();

        if (personId == Guid.Empty)
        {
            personId = null;
        }

        // No person gives an empty string, while a PersonId whose Person row is missing gives null
        // from QueryGetPersonFullName.
        return personId is null
            ? string.Empty
            : await QueryGetPersonFullName(personId);
    }

    public async Task<string?> GetWorkLogRedmineTimeEntryId(Guid worklogId)
    {
        // Null both when the log doesn't exist and when it has no Redmine time entry.
        return await _context.IssueWorkLogs
            .Where(x => x.Id == worklogId)
            .Select(x => x.RedmineTimeEntryId)
            .FirstOrDefaultAsync();
    }

    private void ApplyHorizonFilter(DataFilterBuilder<IssueWorkLogEF> filterBuilder, Guid? userId = null)
    {
        filterBuilder.AddFilterProvider(OnCriteriaFilterChanged);
    }

    public override void MapDAOToEntity(IssueWorkLog dao, IssueWorkLogEF entity)
    {
        // The Redmine ids are assigned after the base mapping so the entity always ends with the
        // DAO's values, nulls included.
        base.MapDAOToEntity(dao, entity);

        entity.RedmineIssueId = null;
        entity.RedmineIssueId = dao.RedmineIssueId;
        entity.RedmineTimeEntryId = null;
        entity.RedmineTimeEntryId = dao.RedmineTimeEntryId;
    }
    
    public async Task<bool> ExistAnyWorkLog(Guid issueId)
    {
        // Counts every log of the issue, without the removed-issue or access-level filters.
        return await _context.IssueWorkLogs.AnyAsync(x => x.IssueId == issueId);
    }
    
    private async Task<string?> QueryGetPersonFullName(Guid? id)
    {
        // Builds "FirstName LastName" in SQL; null when no person has that id.
        return await _context.Person
                .Where(x => x.Id == id)
                .Select(x => x.FirstName + " " + x.LastName).FirstOrDefaultAsync();
    }

    public async Task<bool> ExistsForType(Guid typeId)
    {
        // Any runs synchronously here, so the database call completes before the already-finished
        // task is returned.
        return GetEntityRepository().Any(x => x.WorklogType.Id == typeId);
    }

    /// <summary>
    /// Work logs of issues that are not removed, narrowed by access levels when given, as DTOs
    /// with the grid request of the data query applied.
    /// </summary>
    public Task<DataAccessResult<IssueWorkLogDto>> GetAllDtoAsync(DataQuery dataQuery, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        // The projection runs in SQL, so only these columns are read; WorkStop is included so
        // callers can tell running logs apart.
        return GetAllAsync(CreateBaseQueryForGetAll(accessLevels)
            .Select(x => new IssueWorkLogDto
            {
                Id = x.Id,
                PersonId = x.PersonId,
                IssueId = x.IssueId,
                WorklogTypeId = x.WorklogTypeId,
                OrganizationContractBillingRateUnitMultiplierId = x.OrganizationContractBillingRateUnitMultiplierId,
                CreatedAt = x.CreatedAt,
                WorkDate = x.WorkDate,
                WorkStop = x.WorkStop,
                WorkTime = x.WorkTime,
                WorkTimeToBilling = x.WorkTimeToBilling,
                Description = x.Description
            }), dataQuery);
    }

    /// <summary>
    /// Return for GRID in issue details: the work logs with their person and the issue's fields;
    /// with ids (a report's group), those work logs alone.
    /// </summary>
    public Task<DataAccessResult<IssueWorkLogGridInlineDto>> GetAllForGrid(GetIssueWorkLogGridInlineListQuery dataQuery, List<WorkLogDataAccessLevel>? accessLevels = null, List<Guid>? ids = null)
    {
        // Held in a local so the query compares localized entries against the user's language as a
        // parameter.
        var language = _context.UserLanguage;
        return GetAllAsync(CreateBaseQueryForGetAll(accessLevels)
            .Where(x => ids == null || ids.Contains(x.Id))
            .Select(x => new IssueWorkLogGridInlineDto
            {
                Id = x.Id,
                PersonId = x.PersonId,
                IssueId = x.IssueId,
                FullName = x.Person != null ? (x.Person.DisplayName ?? x.Person.FirstName + " " + x.Person.LastName) : null,
                IssueNumber = x.Issue.Number,
                IssueSubject = x.Issue.Subject,
                CommunicationChannel = x.Issue.CommunicationChannel != null ? x.Issue.CommunicationChannel.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
                IssueCategory = x.Issue.IssueCategory != null ? x.Issue.IssueCategory.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
                IssueCategoryFullPath = x.Issue.IssueCategory != null ? x.Issue.IssueCategory.FullPathName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
                CreatedAt = x.CreatedAt,
                WorkDate = x.WorkDate,
                WorkTime = x.WorkTime,
                WorkTimeToBilling = x.WorkTimeToBilling,
                Description = x.Description,
                WorklogTypeId = x.WorklogTypeId,
                CreatedDate = x.Issue.CreatedDate,
                ClosedDate = x.Issue.ClosedDate,
                ReporterOrganization = x.Issue.ReporterOrganization != null ? x.Issue.ReporterOrganization.Name : null,
                ReporterOrganizationalStructure = x.Issue.ReporterOrganizationalStructure != null ? x.Issue.ReporterOrganizationalStructure.Name : null,
                ReporterLocationStructure = x.Issue.ReporterLocationStructure != null ? x.Issue.ReporterLocationStructure.Name : null,
                ReporterLocation = x.Issue.ReporterLocation,
                ReporterDepartment = x.Issue.ReporterDepartment,
                ReporterCompany = x.Issue.ReporterCompany,
                ReporterCostCenter = x.Issue.ReporterCostCenter,
                OrganizationContractBillingRateUnitMultiplierId = x.OrganizationContractBillingRateUnitMultiplierId
            }), dataQuery);
    }
    /// <summary>
    /// Gets the sum of closed work logs (minutes) for the given day, on issues closed that day
    /// whose resolution SLA was not cancelled.
    /// </summary>
    public Task<int> GetSumWorkTimeForPerson(Guid personId, DateOnly? date)
    {
        // For a date D, day is D at 00:00 and nextDay is D+1 at 00:00, giving the half-open range
        // used for ClosedDate below.
        var day = date?.ToDateTime(TimeOnly.MinValue);
        var nextDay = day?.AddDays(1);

        return GetEntityRepository()
            .Where(x => x.WorkStop != null && x.PersonId == personId)
            .Where(x => x.Issue.ClosedDate != null && x.Issue.ClosedDate >= day && x.Issue.ClosedDate < nextDay)
            .Where(x => x.Issue.IssueSLA.Any(s => s.SLADefinition.SLAAction == Pelbefen.Shared.SLADefinitionAction.Resolution && s.SLAStatus != (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.Cancelled))
            .Select(x => x.WorkTime)
            .SumAsync();
    }

    // Report rows: the grid request's filters apply to the row members (e.g. WorkDate).
    private static IQueryable<T> FilterReportRows<T>(IQueryable<T> rows, DataQuery dataQuery)
    {
        // Only the filters of the Kendo request are used, not its sorting or paging; filter member
        // names must match properties of T, and with no filters the rows pass through unchanged.
        var filters = dataQuery?.DataSourceRequest?.Filters;
        // Kendo's Where works on the non-generic IQueryable, so the result is cast back to
        // IQueryable<T>.
        return filters?.Any() == true ? (IQueryable<T>)Kendo.Mvc.Extensions.QueryableExtensions.Where((IQueryable)rows, filters) : rows;
    }

    private IQueryable<ReportWorkTimeGroupedByPersonInTimeItem> GetReportWorkTimeRows(DataQuery dataQuery, List<WorkLogDataAccessLevel>? accessLevels)
    {
        // Stricter than the base query: any RemovedDate excludes the issue, and template issues
        // are excluded too.
        var rows = CreateBaseQueryForGetAll(accessLevels)
            .Where(x => !x.Issue.RemovedDate.HasValue && !x.Issue.IsTemplate)
            .AsNoTracking()
            .Select(x => new ReportWorkTimeGroupedByPersonInTimeItem
            {
                Id = x.Id,
                PersonId = x.PersonId,
                WorkDate = x.WorkDate,
                WorkTime = x.WorkTime,
                WorkTimeToBilling = x.WorkTimeToBilling,
                WorklogTypeId = x.WorklogTypeId,
                ReporterOrganizationId = x.Issue.ReporterOrganizationId,
            });

        // Filtering runs on the projected rows, so a filter on WorkDate refers to the row's
        // WorkDate.
        return FilterReportRows(rows, dataQuery);
    }

    /// <summary>
    /// Sums the chosen column (WorkTime or WorkTimeToBilling, minutes) per work day, converted to
    /// the unit asked for. With a userId, only logs on issues that user reported or logged.
    /// </summary>
    public async Task<DataAccessResult<ReportUnitTypeDataDto>> GetReportWorkTimeGrouped(DataQuery dataQuery, EReportUnitType unitType, string unitTypeMask, string column, Guid? userId = null, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        var query = CreateBaseQueryForGetAll(accessLevels)
            .Where(x => !x.Issue.RemovedDate.HasValue && !x.Issue.IsTemplate)
            .AsNoTracking();

        // With a userId, a log stays if that user reported the issue or logged the work.
        if (userId != null)
        {
            query = query.Where(x => x.Issue.ReporterId == userId || x.PersonId == userId);
        }

        // Filters run in SQL; the whole filtered list is then loaded, and grouping happens in
        // memory.
        var rows = await FilterReportRows(query.Select(x => new ReportWorkTimeGroupedByPersonInTimeItem
        {
            PersonId = x.PersonId,
            WorkDate = x.WorkDate,
            WorkTime = x.WorkTime,
            WorkTimeToBilling = x.WorkTimeToBilling,
            WorklogTypeId = x.WorklogTypeId,
            ReporterOrganizationId = x.Issue.ReporterOrganizationId,
        }), dataQuery).ToListAsync();

        // Any column name other than "WorkTimeToBilling" falls back to WorkTime.
        Func<ReportWorkTimeGroupedByPersonInTimeItem, int> columnAccessor = column == "WorkTimeToBilling"
            ? x => x.WorkTimeToBilling
            : x => x.WorkTime;

        // Groups by the calendar day of WorkDate in ascending order; e.g. logs of 30 and 45
        // minutes on one day sum to 75 before ConvertWorkTime turns it into the unit asked for;
        // the key is formatted yyyy-MM-dd in the invariant culture.
        var data = rows
            .GroupBy(x => x.WorkDate.Date)
            .OrderBy(g => g.Key)
            .Select(g => new ReportUnitTypeDataDto(
                g.Key.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                ((double)g.Sum(columnAccessor)).ConvertWorkTime(unitType, unitTypeMask)))
            .ToList();

        var result = new DataAccessResult<ReportUnitTypeDataDto>(data);
        // The total is the number of day groups; no paging is applied to the result.
        result.SetTotalCount(data.Count);
        return result;
    }

    /// <summary>
    /// One row per work log the user may see; the report builders group them.
    /// </summary>
    public async Task<List<ReportWorkTimeGroupedByPersonInTimeItem>> GetReportWorkTimeGroupedByPersonInTime(DataQuery dataQuery, int? aggregateField, int? subAggregateField, EReportUnitType unitType, List<WorkLogDataAccessLevel>? accessLevels = null)
    {
        // Rows come from GetReportWorkTimeRows, so access levels and the request's filters apply;
        // the full list is loaded without grouping.
        return await GetReportWorkTimeRows(dataQuery, accessLevels).ToListAsync();
    }

    /// <summary>
    /// Minutes of the work logs on issues closed between startDate and endDate (both included), per
    /// reporter organization; with useUserMultiplier each log counts with its billing rate
    /// multiplier.
    /// </summary>
    public async Task<Dictionary<Guid, decimal>> GetReporterOrganizationWorktimeToBillingDictionary(DateTime startDate, DateTime endDate, bool useUserMultiplier)
    {
        // Reads the DbSet directly, so access levels, removed issues and templates are not
        // filtered; issues without an organization or a ClosedDate are skipped.
        var logs = await _context.IssueWorkLogs
            .Where(x => x.Issue.ReporterOrganizationId != null && x.Issue.ClosedDate != null)
            .Where(x => startDate <= x.Issue.ClosedDate && x.Issue.ClosedDate <= endDate)
            .Select(x => new
            {
                OrganizationId = x.Issue.ReporterOrganizationId!.Value,
                x.WorkTime,
                Multiplier = x.OrganizationContractBillingRateUnitMultiplier != null ? (decimal?)x.OrganizationContractBillingRateUnitMultiplier.Multiplier : null,
            })
            .ToListAsync();

        // A missing multiplier counts as 1; e.g. 60 minutes with multiplier 1.5 gives 90 when
        // useUserMultiplier is true and 60 when it is false.
        return logs
            .GroupBy(x => x.OrganizationId)
            .ToDictionary(
                g => g.Key,
                g => g.Sum(x => x.WorkTime * (useUserMultiplier ? x.Multiplier ?? 1m : 1m)));
    }

    public async Task<string?> GetWorkLogTypeName(Guid worklogId)
    {
        try
        {
            // Entries are ordered by LanguageCode, so the name returned is the first language code
            // in sort order, not the user's language.
            var entries = await _context.IssueWorkLogs
                .Where(x => x.Id == worklogId && x.WorklogTypeId != null)
                .SelectMany(x => x.WorklogType!.Name!.Entries)
                .OrderBy(e => e.LanguageCode)
                .Select(e => e.Text)
                .ToListAsync();

            // Null when the log has no type or the type has no name entries.
            return entries.FirstOrDefault();
        }
        catch (Exception)
        {
            // Any query failure is turned into null, so callers can't tell an error from a missing
            // name.
            return null;
        }
    }
}
