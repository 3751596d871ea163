using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
{
    /// <summary>
    /// Retrieves the work log entries used for the grouped work time report.
    /// </summary>
    /// <remarks>The base query is restricted by the given access levels and the data query. The person,
    /// worklog type and reporter organization identifiers are only filled in when one of the aggregate fields
    /// requests grouping by them; otherwise they are null.</remarks>
    /// <param name="accessLevels">A list of access level objects that restricts the work logs included in the report.</param>
    /// <param name="dataQuery">The data query applied to the work logs.</param>
    /// <param name="aggregateField">The identifier of the field used to group work logs at the primary aggregation level.
    /// Values 15 (person), 14 (worklog type) and 18 (reporter organization) fill in the corresponding identifier.</param>
    /// <param name="subAggregateField">The identifier of the field used to group work logs at the secondary aggregation level.
    /// Values 15 (person), 14 (worklog type) and 18 (reporter organization) fill in the corresponding identifier.</param>
    /// <returns>A list of ReportWorkTimeGroupedByPersonInTimeItem objects, one per matching work log.
    /// Returns an empty list if no work logs are found.</returns>
    public async Task<List<ReportWorkTimeGroupedByPersonInTimeItem>> GetReportDataAsync(
      List<WorkLogDataAccessLevel> accessLevels,
      DataQuery dataQuery,
      int? aggregateField,
      int? subAggregateField)
    {
        var resultQuery = this.CreateBaseQueryForGetAll(accessLevels);

        var filterBuilder = new DataFilterBuilder<IssueWorkLogEF>();
        this.ApplyHorizonFilter(filterBuilder, null);
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        var workLogs = resultQuery.ApplyDataQuery(dataQuery);

        // A null field never matches, so with no aggregate fields all three flags stay false and
        // the ids below are returned as null.
        bool aggregatePerson = (aggregateField.HasValue ? aggregateField.Value == 15 : false)
                                || (subAggregateField.HasValue ? subAggregateField.Value == 15 : false);

        bool aggregateWorklogType = (aggregateField.HasValue ? aggregateField.Value == 14 : false)
                                    || (subAggregateField.HasValue ? subAggregateField.Value == 14 : false);

        bool aggregateReporterOrganization = (aggregateField.HasValue ? aggregateField.Value == 18 : false)
                                    || (subAggregateField.HasValue ? subAggregateField.Value == 18 : false);

        // The ids are projected only when grouping needs them; otherwise they are left null. Each
        // work log still produces one item, because grouping happens later on these rows.
        var selectQuery = workLogs.Select(x => new ReportWorkTimeGroupedByPersonInTimeItem()
        {
            PersonId = aggregatePerson ? x.Person.Id : (Guid?)null,
            WorkDate = x.WorkDate,
            WorkTime = x.WorkTime,
            WorkTimeToBilling = x.WorkTimeToBilling,
            WorklogTypeId = aggregateWorklogType ? x.WorklogType.Id : (Guid?)null,

            ReporterOrganizationId = (aggregateReporterOrganization && x.Issue.ReporterOrganizationId != null) ? (Guid?)_context.Organization.Where(y => y.Id == x.Issue.ReporterOrganizationId.Value).Select(y => y.Id).FirstOrDefault() : (Guid?)null
        });

        // The query runs against the database only here.
        return await selectQuery.ToListAsync();
    }

    /// <summary>
    /// Calculates the total billable worktime grouped by organization for work logs within the specified date range.
    /// </summary>
    /// <remarks>The method considers only work logs associated with issues that have a reporter organization
    /// assigned.</remarks>
    /// <param name="startDate">The start date of the period to include, inclusive. Only work logs created on or after this date are considered.</param>
    /// <param name="endDate">The end date of the period to include, inclusive. Only work logs created on or before this date are considered.</param>
    /// <param name="useUserMultiplier">true to apply billing rate unit multipliers when calculating total worktime for each organization; otherwise,
    /// false to use the raw billable worktime value.</param>
    /// <returns>A dictionary that maps each organization identifier to the total calculated worktime for that organization.</returns>
    public async Task<Dictionary<Guid, decimal>> GetTotalBillableWorktimeGroupedByOrganizationAsync(DateTime startDate, DateTime endDate, bool useUserMultiplier)
    {
        // Only the date parts are compared, so the time of day is ignored and work logs created at
        // any time on endDate are still included. The range is by CreatedAt, not by WorkDate.
        var workLogs = _context.IssueWorkLogs.Where(x => x.Issue.ReporterOrganizationId != null && x.CreatedAt.Date >= startDate.Date && x.CreatedAt.Date <= endDate.Date);

        // The key is nullable only by its type. Null keys are already excluded, so each group is
        // one organization.
        var grouped = workLogs.GroupBy(x => x.Issue.ReporterOrganizationId);

        // A multiplier applies only when one is linked and greater than zero; otherwise the factor
        // is 1. For example, 2 billable hours with multiplier 1.5 add 3, and with multiplier 0
        // they add 2. When useUserMultiplier is false, the raw WorkTimeToBilling is summed.
        var selectQueryWithPossibleMultiplier = grouped.Select(x => new
        {
            x.Key,
            WorkTimeSum = x.Sum(y => useUserMultiplier ? (y.WorkTimeToBilling * (y.OrganizationContractBillingRateUnitMultiplierId != null && y.OrganizationContractBillingRateUnitMultiplier.Multiplier > 0 ? y.OrganizationContractBillingRateUnitMultiplier.Multiplier : 1)) : y.WorkTimeToBilling)
        });

        // Key.Value cannot throw here because the filter above drops work logs whose issue has no
        // reporter organization, so every group key is non-null.
        return await selectQueryWithPossibleMultiplier.ToDictionaryAsync(x => x.Key.Value, x => x.WorkTimeSum);

    }
}
