/*
 * Narrows the shared _query of issues for an issue report by stacking Where clauses on it.
 * BuildFilterForIssueReport picks a branch by dataParams.Mode. Every branch first calls
 * FilterIssuesByType, which limits _query to the issue type whose system code equals the report id
 * and, when one is given, to a date. Later steps add creation-time, resource, order, job, detail
 * and status predicates. FilterByResource and FilterByIssueType return expression trees so Entity
 * Framework can translate the conditions, and because each step reassigns _query, every filter
 * builds on the previous one.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Reports;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters
{
    public partial class ReportFilterBuilder
    {
        /// <summary>
        /// Filters by issue type and optional date.
        /// </summary>
        /// <param name="date">Optional date.</param>
        /// <param name="issueTypeCode">Issue type code.</param>
        /// <returns>A query.</returns>
        private IQueryable<IssueEF> FilterIssuesByType(DateOnly? date, Guid issueTypeCode)
        {
            // Looks up the issue type by its system code, projecting only Id and code; a matching
            // type must exist, since its Id is read below without a null check.
            var systemIssueType = _context.IssueType.Select(x => new { x.Id, SystemCode = x.SystemTypeCode }).FirstOrDefault(x => x.SystemCode == issueTypeCode);
            if (date != null)
            {
                // With a date, the type and date predicates are joined into one expression by
                // LinqKit's PredicateBuilder.And, so a single Where carries both.
                _query = _query.Where(LinqKit.PredicateBuilder.And(FilterByIssueType(systemIssueType!.Id), FilterByDate(date.Value)));
            }
            else
            {
                _query = _query.Where(FilterByIssueType(systemIssueType!.Id));
            }
            // Returns the same _query field it reassigned; BuildFilterForIssueReport ignores this
            // value and reads _query directly.
            return _query;
        }

        /// <summary>
        /// Filters if it exists by resource id.
        /// </summary>
        /// <param name="resourceId">Optional resource id.</param>
        internal static Expression<Func<IssueEF, bool>> FilterByResource(Guid? resourceId)
        {
            // A null resourceId makes the predicate true for every issue, so callers can apply it
            // unconditionally: null keeps all rows, while a given id keeps only issues assigned to
            // that resource.
            return x => resourceId == null || x.AssignedResourceId == resourceId;
        }

        /// <summary>
        /// Filters by issue type id.
        /// </summary>
        /// <param name="id">Issue type id.</param>
        internal static Expression<Func<IssueEF, bool>> FilterByIssueType(Guid id)
        {
            return x => x.IssueTypeId == id;
        }

        /// <summary>
        /// Builds filter for issue report.
        /// </summary>
        /// <param name="reportId">Report id.</param>
        /// <param name="dataParams">Report parameters.</param>
        /// <returns>A query.</returns>
        public async Task<IQueryable<IssueEF>> BuildFilterForIssueReport(Guid reportId, ReportDataParameters dataParams)
        {
            // Runs the same system-code lookup as FilterIssuesByType; its SystemTypeCode is read
            // only in the details and grouped branches, to choose between the appointment and work
            // report restrictions.
            var systemReport = _context.IssueType.Select(x => new { x.Id, x.SystemTypeCode }).FirstOrDefault(x => x.SystemTypeCode == reportId);
            switch (dataParams.Mode)
            {
                // Table mode and any unrecognised mode get only the type filter and the optional
                // DetailToDate filter.
                case "table":
                default:
                    FilterIssuesByType(dataParams.DetailToDate, reportId);
                    break;

                case "details":
                    // DetailFromDate and DetailToDate must both be set here. The creation-time
                    // window runs from DetailFromDate at UniversalTime.DefaultTimeOfDay24H to
                    // DetailToDate at UniversalTime.Max, on top of the type and date filter.
                    FilterIssuesByType(dataParams.DetailToDate, reportId);
                    // all issues
                    _query = _query.Where(x => x.CreateTime >= dataParams.DetailFromDate!.Value.ToDateTime(UniversalTime.DefaultTimeOfDay24H) && x.CreateTime <= dataParams.DetailToDate!.Value.ToDateTime(UniversalTime.Max));
                    _query = _query.Where(FilterByResource(dataParams.ResourceId));
                    // appoint
                    if (systemReport.SystemTypeCode == IssueTypeKeys.Appointment)
                    {
                        _query = _query.Where(x => x.AppointmentCode == dataParams.OrderId);
                    }
                    else
                    if (systemReport.SystemTypeCode == IssueTypeKeys.WorkReport)
                    {
                        // issue codes for orderId
                        _query = _query.Where(x => x.ReferenceCode == dataParams.OrderId);
                        // A JobId that is null, empty or "*" adds no job filter; for example, "J1"
                        // keeps only issues that have a Step_IssueToJob step whose ReferenceCode
                        // is J1.
                        if (!string.IsNullOrEmpty(dataParams.JobId) && !"*".Equals(dataParams.JobId))
                        {
                            // job
                            _query = _query.Where(x => x.Steps!.Any(x => x.SystemTypeCode == SituationTypeKeys.Step_IssueToJob && x.ReferenceCode == dataParams.JobId));
                        }
                    }
                    // For the hazard dimension, Reference must contain a hazards key (checked with
                    // EF.Functions.JsonExists) as well as the DetailValue text; other dimensions
                    // need only the text match.
                    if ("hazard".Equals(dataParams.DetailDimension))
                    {
                        _query = _query.Where(x => EF.Functions.JsonExists(x.Reference!, "hazards") && x.Reference!.Contains(dataParams.DetailValue!));
                    }
                    else
                    {
                        _query = _query.Where(x => x.Reference!.Contains(dataParams.DetailValue!));
                    }
                    // Sorts by ActualFromDate; the details branch is the only one that orders its
                    // results.
                    _query = _query.OrderBy(x => x.ActualFromDate);
                    break;
                case "grouped":
                    FilterIssuesByType(dataParams.DetailToDate, reportId);
                    // all issues
                    _query = _query.Where(x => x.CreateTime >= dataParams.DetailFromDate!.Value.ToDateTime(UniversalTime.DefaultTimeOfDay24H) && x.CreateTime <= dataParams.DetailToDate!.Value.ToDateTime(UniversalTime.Max));
                    _query = _query.Where(FilterByResource(dataParams.ResourceId));
                    // Week aggregation matches on work week and year instead: for example,
                    // DetailWorkweek 12 with a DetailToDate in year Y keeps issues in work week 12
                    // created in year Y.
                    if ("week".Equals(dataParams.ResultAggregation))
                    {
                        _query = _query.Where(x => x.WorkWeek == dataParams.DetailWorkweek);
                        _query = _query.Where(x => x.CreateTime!.Value.Year == dataParams.DetailToDate!.Value.Year);
                    }
                    else
                    {
                        _query = _query.Where(x => x.CreateTime >= dataParams.DetailFromDate!.Value.ToDateTime(UniversalTime.DefaultTimeOfDay24H) && x.CreateTime <= dataParams.DetailToDate!.Value.ToDateTime(UniversalTime.Max));
                    }
                    // Here DetailValue is compared exactly with StatusKey, not searched for as
                    // text inside Reference.
                    _query = _query.Where(x => x.StatusKey == dataParams.DetailValue);
                    // restriction on outside appointments
                    if (systemReport.SystemTypeCode == IssueTypeKeys.Appointment)
                    {
                        _query = _query.Where(x => x.AppointmentCode == dataParams.OrderId);
                    }
                    else
                    if (systemReport.SystemTypeCode == IssueTypeKeys.WorkReport)
                    {
                        // issue codes for orderId
                        _query = _query.Where(x => x.ReferenceCode == dataParams.OrderId);
                        if (!string.IsNullOrEmpty(dataParams.JobId) && !"*".Equals(dataParams.JobId))
                        {
                            // job
                            _query = _query.Where(x => x.Steps!.Any(x => x.SystemTypeCode == SituationTypeKeys.Step_IssueToJob && x.ReferenceCode == dataParams.JobId));
                        }
                    }
                    break;
                case "tree":
                    FilterIssuesByType(dataParams.DetailToDate, reportId);
                    // all issues
                    _query = _query.Where(x => x.CreateTime >= dataParams.DetailFromDate!.Value.ToDateTime(UniversalTime.DefaultTimeOfDay24H) && x.CreateTime <= dataParams.DetailToDate!.Value.ToDateTime(UniversalTime.Max));
                    _query = _query.Where(FilterByResource(dataParams.ResourceId));
                    // A ResultAggregation of "*" keeps the flat filtered query; any other value is
                    // passed with DetailValue to BuildRunningTotalTree, whose result replaces
                    // _query. This is the only awaited step, so the other modes finish
                    // synchronously.
                    if (!"*".Equals(dataParams.ResultAggregation))
                    {
                        // build
                        _query = await BuildRunningTotalTree(_query, dataParams.ResultAggregation!, dataParams.DetailValue!);
                    }
                    break;
            }
            return _query;
        }
    }
}
