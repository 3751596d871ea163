/*
 * Narrows an issue query so that a drill-down from one report cell (its grouping value,
 * sub-grouping value and column name) returns the issues behind that cell. Each public Build
 * method takes a caller's query, appends Where clauses and returns it still unexecuted. Status and
 * SLA predicates come from IssueExpressionHelper and are combined with LinqKit And/Or. Two methods
 * first read the report definition's JSON DataParameters through the injected EntityContext to
 * learn how the report was grouped. Columns are matched against the string constants below by
 * exact, case-sensitive comparison.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters
{
    public partial class ReportFilterBuilder
    {
        /// <summary>
        /// Column names compared with the columnName argument. OPEN_IN_SLA, CLOSED_IN_SLA and
        /// REPORT_FILTER_CLOSED share values, so no two of them can appear as case labels in the
        /// same switch, because C# requires distinct case values.
        /// </summary>
        private const string TOTAL_CREATED = "TotalCreated";
        private const string OPEN_IN_SLA = "Open";
        private const string OPEN_SLA_EXPIRED = "OpenSLAExpired";
        private const string CLOSED_IN_SLA = "Closed";
        private const string CLOSED_SLA_EXPIRED = "ClosedSLAExpired";
        private const string AggregateFieldData = "AggregateFieldData";
        private const string SubAggregateFieldData = "SubAggregateFieldData";
        private const string WORKFLOW_ACCEPTED = "WorkflowAccepted";
        private const string WORKFLOW_AR_IN_SLA_RESOLUTION = "WorkflowARInSLAResolution";
        private const string WORKFLOW_AR_SLA_EXPIRED = "WorkflowResolutionARSLAExpired";
        private const string REPORT_FILTER_NEW_NOT_RESPONDED = "NewNotResponded";
        private const string REPORT_FILTER_NEW_NOT_RESPONDED_SLA_EXPIRED = "NewNotRespondedSLAExipred";
        private const string REPORT_FILTER_IN_PROGRESS = "InProgress";
        private const string REPORT_FILTER_EXPIRED_IN_PROGRESS = "ExpiredInProgress";
        private const string REPORT_FILTER_CLOSED = "Closed";
        private const string REPORT_FILTER_ASSIGNEE_INCIDENTS = "Incidents";
        private const string REPORT_FILTER_ASSIGNEE_REQUESTS = "Requests";
        private const string REPORT_FILTER_ASSIGNEE_CHANGES = "Changes";
        private const string REPORT_FILTER_ASSIGNEE_PROBLEMS = "Problems";
        private const string REPORT_FILTER_ASSIGNEE_TASKS = "Tasks";
        private const string REPORT_FILTER_ASSIGNEE_TOTAL = "Total";
        private const string REPORT_FILTER_NUMBER_OF_NEW = "NumberOfNew";
        private const string REPORT_FILTER_NUMBER_OF_CLOSED = "NumberOfClosed";
        private const string REPORT_FILTER_NUMBER_OF_NEW_AND_ASSIGNED_INCIDENTS = "NumberOfNewAndAssignedIncidents";
        private const string REPORT_FILTER_NUMBER_OF_REPEATABLE_INCIDENTS = "NumberOfAssignedRepeatableIncidents";
        private const string REPORT_FILTER_NUMBER_OF_CLOSED_INCIDENTS = "NumberOfClosedIncidents";
        private const string REPORT_FILTER_NUMBER_OF_CLOSED_REQUESTS = "NumberOfClosedRequests";
        private const string REPORT_FILTER_QUESTIONNAIRES_FILLED = "Filled";
        private const string REPORT_FILTER_QUESTIONNAIRES_TOTAL_ISSUES = "TotalIssues";

        /// <summary>
        /// Used only to read ReportDefinition rows, which hold the JSON parameters describing a
        /// report's grouping.
        /// </summary>
        private readonly EntityContext _context;

        public ReportFilterBuilder(EntityContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Guid.TryParse returns false for null or non-GUID text, so such grouping values leave the
        /// query unchanged instead of throwing.
        /// </summary>
        public IQueryable<IssueEF> BuildForIssue(IQueryable<IssueEF> query, Guid reportId, String reportGroupingObjectId)
        {
            Guid groupedObjectId;
            if (Guid.TryParse(reportGroupingObjectId, out groupedObjectId)) 
            {
                return ApplyFiltersForGroupedDataInReport(query, reportId, groupedObjectId);
            }
            return query;
        }

        IQueryable<IssueEF> ApplyFiltersForGroupedDataInReport(IQueryable<IssueEF> query, Guid reportId, Guid? reportGroupingObjectId) {
            // Runs a database query immediately, unlike the deferred filters added afterwards. An
            // unknown reportId yields null, which the next check turns into an unchanged query.
            var reportDataParameters = _context.ReportDefinition.Where(x => x.Id == reportId).Select(x => x.DataParameters).FirstOrDefault();
            if (string.IsNullOrEmpty(reportDataParameters)) 
            {
                return query;
            }
            var parametersModel = JsonConvert.DeserializeObject<ReportDataParameters>(reportDataParameters);
            if (parametersModel is null) 
            {
                return query;
            }
            // Only the "AssetsId" category field adds a filter: an issue matches when any of its
            // relations points at the clicked asset. Any other category field returns the query
            // unchanged.
            if (!string.IsNullOrEmpty(parametersModel.CategoryField) && parametersModel.CategoryField == "AssetsId" && reportGroupingObjectId.HasValue) 
            {
                query = query.Where(x => x.IssueRelationIssue.Any(x => x.AssetId.HasValue && x.AssetId == reportGroupingObjectId.Value));
            }
            return query;
        }

        /// <summary>
        /// The grouping value is a year and the sub-grouping value a month, both as integer text;
        /// e.g. sub-grouping "3" keeps issues whose CreatedDate falls in month 3. Non-numeric text
        /// makes int.Parse throw a FormatException. Either value being null skips that level.
        /// </summary>
        public IQueryable<IssueEF> BuildBrivolixIssueMonthlyReportSummaryFilter(IQueryable<IssueEF> query, Guid reportId, String reportGroupingObjectId, String reportSubGroupingObjectId, String columnName)
        {
            if (reportGroupingObjectId != null) {
                query = query.Where(x => x.CreatedDate.Value.Year == int.Parse(reportGroupingObjectId));
            }
            if (reportSubGroupingObjectId != null) {
                query = query.Where(x => x.CreatedDate.Value.Month == int.Parse(reportSubGroupingObjectId));
            }

            // TotalCreated and any unmatched column add nothing. Open columns require
            // IssueNotClosed and Closed columns IssueClosed. The in-SLA variants accept issues
            // with no resolution SLA or with an unexpired one. The expired variants require both a
            // resolution SLA and its expiry, so a closed issue whose resolution SLA expired
            // matches only ClosedSLAExpired.
            switch (columnName) {
                case TOTAL_CREATED:
                    break;
                case OPEN_IN_SLA:
                    query = query.Where(
                        IssueExpressionHelper.IssueNotClosed().And(
                        IssueExpressionHelper.NotHasSLAInResolution().Or(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.NotSLAExpiredInResolution()))));
                    break;
                case OPEN_SLA_EXPIRED:
                    query = query.Where(
                        IssueExpressionHelper.IssueNotClosed().And(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.SLAExpiredInResolution())));
                    break;
                case CLOSED_IN_SLA:
                    query = query.Where(
                        IssueExpressionHelper.IssueClosed().And(
                        IssueExpressionHelper.NotHasSLAInResolution().Or(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.NotSLAExpiredInResolution()))));
                    break;
                case CLOSED_SLA_EXPIRED:
                    query = query.Where(
                        IssueExpressionHelper.IssueClosed().And(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.SLAExpiredInResolution())));
                    break;
            }

            return query;
        }

        /// <summary>
        /// The grouping value is a GUID handed to IssueCategoryPredicate. Text that does not parse
        /// silently skips the category filter rather than throwing. The column switch applies the
        /// same four status and SLA combinations as the monthly summary.
        /// </summary>
        public IQueryable<IssueEF> BuildBrivolixIssueCategorySummaryFilter(IQueryable<IssueEF> query, Guid reportId, String reportGroupingObjectId, String columnName)
        {
            if (reportGroupingObjectId != null && Guid.TryParse(reportGroupingObjectId, out Guid asssetId)) {
                query = query.Where(IssueExpressionHelper.IssueCategoryPredicate(asssetId));
            }

            switch (columnName)
            {
                case TOTAL_CREATED:
                    break;
                case OPEN_IN_SLA:
                    query = query.Where(
                        IssueExpressionHelper.IssueNotClosed().And(
                        IssueExpressionHelper.NotHasSLAInResolution().Or(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.NotSLAExpiredInResolution()))));
                    break;
                case OPEN_SLA_EXPIRED:
                    query = query.Where(
                        IssueExpressionHelper.IssueNotClosed().And(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.SLAExpiredInResolution())));
                    break;
                case CLOSED_IN_SLA:
                    query = query.Where(
                        IssueExpressionHelper.IssueClosed().And(
                        IssueExpressionHelper.NotHasSLAInResolution().Or(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.NotSLAExpiredInResolution()))));
                    break;
                case CLOSED_SLA_EXPIRED:
                    query = query.Where(
                        IssueExpressionHelper.IssueClosed().And(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.SLAExpiredInResolution())));
                    break;
            }

            return query;
        }
        
        public IQueryable<IssueEF> BuildIssueSummarySLAFilter(IQueryable<IssueEF> query, String? reportGroupingObjectId, String columnName)
        {
            // A non-empty GUID keeps issues that have an Assignee-context relation to that person.
            // Guid.Empty instead keeps issues with at least one relation row whose PersonId is
            // null, whatever that row's context.
            if (reportGroupingObjectId != null && Guid.TryParse(reportGroupingObjectId, out Guid issueAsigneePersonId))
            {
                if (issueAsigneePersonId != Guid.Empty)
                {
                    query = query.Where(x => x.IssueRelationIssue.Any(y => y.PersonId.HasValue && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee && y.PersonId == issueAsigneePersonId));
                }
                else
                {
                    query = query.Where(x => x.IssueRelationIssue.Any(y =>y.PersonId.HasValue == false));
                 }

            }

            // Both NewNotResponded columns require a response SLA and no resolution SLA, then
            // split on whether the response SLA expired. The InProgress, ExpiredInProgress, Closed
            // and ClosedSLAExpired columns all require a resolution SLA and split on expiry and
            // closed state. Unmatched columns, including TotalCreated, add no status filter.
            switch (columnName) 
            {
                case REPORT_FILTER_NEW_NOT_RESPONDED:
                    query = query.Where(
                        IssueExpressionHelper.HasSLAInResponse().And(
                        IssueExpressionHelper.NotHasSLAInResolution().And(
                        IssueExpressionHelper.NotSLAExpiredInResponse().And(
                        IssueExpressionHelper.IssueNotClosed()))));
                    break;
                case REPORT_FILTER_NEW_NOT_RESPONDED_SLA_EXPIRED:
                    query = query.Where(
                        IssueExpressionHelper.HasSLAInResponse().And(
                        IssueExpressionHelper.NotHasSLAInResolution().And(
                        IssueExpressionHelper.SLAExpiredInResponse().And(
                        IssueExpressionHelper.IssueNotClosed()))));
                    break;
                case REPORT_FILTER_IN_PROGRESS:
                    query = query.Where(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.NotSLAExpiredInResolution().And(
                        IssueExpressionHelper.IssueNotClosed())));
                    break;
                case REPORT_FILTER_EXPIRED_IN_PROGRESS:
                    query = query.Where(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.SLAExpiredInResolution().And(
                        IssueExpressionHelper.IssueNotClosed())));
                    break;
                case REPORT_FILTER_CLOSED:
                    query = query.Where(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.NotSLAExpiredInResolution().And(
                        IssueExpressionHelper.IssueClosed())));
                    break;
                case CLOSED_SLA_EXPIRED:
                    query = query.Where(
                        IssueExpressionHelper.HasSLAInResolution().And(
                        IssueExpressionHelper.SLAExpiredInResolution().And(
                        IssueExpressionHelper.IssueClosed())));
                    break;
            }  
            return query;
        }

        public IQueryable<IssueEF> BuildAssigneePersonIncidentRequestSummaryFilter(IQueryable<IssueEF> query, Guid reportId, string reportGroupingObjectId, string reportSubGroupingObjectId, String columnName)
        {
            // Applied before any column logic, so every column, Total included, counts only issues
            // that IssueClosedAndSLAInResolution accepts.
            query = query.Where(IssueExpressionHelper.IssueClosedAndSLAInResolution());

            Guid? selectedAssigneePersonId = null;
            // Both null and the literal text "null" mean no assignee. Guid.Parse throws on other
            // non-GUID text, unlike the TryParse used elsewhere. Guid.Empty is also mapped to
            // null, so here it removes the assignee filter instead of selecting unassigned issues.
            if (reportGroupingObjectId != null && reportGroupingObjectId != "null") {
                selectedAssigneePersonId = Guid.Parse(reportGroupingObjectId);
                if (selectedAssigneePersonId == Guid.Empty) {
                    selectedAssigneePersonId = null;
                }
            }

            DateOnly? selectedWorkWeekMonday = null;
            // The sub-grouping value is read as the Monday of a work week. DateOnly.Parse uses the
            // current culture and throws on unparseable text.
            if (reportSubGroupingObjectId != null && reportSubGroupingObjectId != "null") {
                selectedWorkWeekMonday = DateOnly.Parse(reportSubGroupingObjectId);
            }

            if (selectedAssigneePersonId.HasValue) {
                query = AddAssigneePersonPredicateToQuery(query, selectedAssigneePersonId.Value);

            }

            // Each issue-type column adds the type filter plus, when a week was chosen, the
            // closed-in-week filter. Total adds neither, so a selected week does not narrow the
            // Total column.
            switch (columnName)
            {
                case REPORT_FILTER_ASSIGNEE_INCIDENTS:
                    query = AddIssueTypePredicateToQuery(selectedWorkWeekMonday, IssueTypeCode.Incident, ref query);
                    break;
                case REPORT_FILTER_ASSIGNEE_REQUESTS:
                    query = AddIssueTypePredicateToQuery(selectedWorkWeekMonday, IssueTypeCode.Request, ref query);
                    break;
                case REPORT_FILTER_ASSIGNEE_CHANGES:
                    query = AddIssueTypePredicateToQuery(selectedWorkWeekMonday, IssueTypeCode.Change, ref query);
                    break;
                case REPORT_FILTER_ASSIGNEE_PROBLEMS:
                    query = AddIssueTypePredicateToQuery(selectedWorkWeekMonday, IssueTypeCode.Problem, ref query);
                    break;
                case REPORT_FILTER_ASSIGNEE_TASKS:
                    query = AddIssueTypePredicateToQuery(selectedWorkWeekMonday, IssueTypeCode.Task, ref query);
                    break;
                case REPORT_FILTER_ASSIGNEE_TOTAL:
                    break;
            }
            return query;
        }

        /// <summary>
        /// Matches issues with an Assignee-context relation to the given person. It is the same
        /// predicate BuildIssueSummarySLAFilter uses for a non-empty GUID.
        /// </summary>
        private static IQueryable<IssueEF> AddAssigneePersonPredicateToQuery(IQueryable<IssueEF> query, Guid selectedPersonId)
        {
            query = query.Where(x => x.IssueRelationIssue.Any(y => y.PersonId.HasValue && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee && y.PersonId == selectedPersonId));
            return query;
        }

        /// <summary>
        /// The query is both reassigned through ref and returned, so the caller's variable holds
        /// the filtered query either way. The type filter comes first. The week filter is added
        /// only when a Monday was supplied.
        /// </summary>
        private IQueryable<IssueEF> AddIssueTypePredicateToQuery(DateOnly? selectedWorkWeekMonday, Guid issueTypeCode, ref IQueryable<IssueEF> query)
        {
            query = query.Where(x => x.IssueType.SystemTypeCode == issueTypeCode);
            if (selectedWorkWeekMonday != null)
            {
                return query.Where(IssueExpressionHelper.IssueClosedInWeek((DateOnly)selectedWorkWeekMonday));
            }
            return query;
        }

        public IQueryable<IssueEF> BuildReportNewedClosedFilter(IQueryable<IssueEF> query, Guid reportId, string reportGroupingObjectId, string reportSubGroupingObjectId, string columnName)
        {
            // Runs immediately against the database. The report must exist and carry
            // DataParameters; otherwise the null dereference on the next line throws.
            var reportDefinition = _context.ReportDefinition.AsNoTracking().Select(x => new { x.Id, x.DataParameters }).Where(x => x.Id == reportId).FirstOrDefault();
            ReportDataParameters parametersModel = JsonConvert.DeserializeObject<ReportDataParameters>(reportDefinition.DataParameters);

            // AggregateField holds the enum's integer as text, e.g. "2" becomes (Aggregate)2, and
            // non-numeric text throws. SubAggregateField is optional, and empty or "null" leaves
            // it unset so only one grouping level is applied.
            Aggregate aggregateField = (Aggregate)int.Parse(parametersModel.AggregateField);
            Aggregate? subAggregateField = null;
            if (!string.IsNullOrEmpty(parametersModel.SubAggregateField) && parametersModel.SubAggregateField != "null")
            {
                subAggregateField = (Aggregate)int.Parse(parametersModel.SubAggregateField);
            }
            string dateProperty = string.Empty;

            // Chooses which issue date the grouping values are matched against. Columns other than
            // NumberOfNew and NumberOfClosed leave it empty when it is passed to the helper.
            if (columnName == REPORT_FILTER_NUMBER_OF_NEW)
            {
                dateProperty = "CreatedDate";
            }
            else if (columnName == REPORT_FILTER_NUMBER_OF_CLOSED)
            {
                dateProperty = "ClosedDate";
            }

            // The sub-grouping filter is layered on top of the grouping filter using the same date
            // property. The literal "null" sub-grouping value is converted to a real null before
            // it is passed on.
            query = ReportFilterBuilderHelper.GetGroupedQuery(query, aggregateField, reportGroupingObjectId, dateProperty);
            if (reportSubGroupingObjectId == "null") 
            {
                reportSubGroupingObjectId = null;
            }

            if (subAggregateField.HasValue) 
            {
                query = ReportFilterBuilderHelper.GetGroupedQuery(query, subAggregateField.Value, reportSubGroupingObjectId, dateProperty);
            }

            // NumberOfNew returns after the grouping filters alone. NumberOfClosed also requires a
            // ClosedDate, so issues never closed are excluded even if the helper's date grouping
            // would accept them.
            if (columnName == REPORT_FILTER_NUMBER_OF_NEW)
            {
                return query;
            }
            else if (columnName == REPORT_FILTER_NUMBER_OF_CLOSED)
            {
                query = query.Where(x => x.ClosedDate.HasValue);
            }

            return query;
        }
    }
}
