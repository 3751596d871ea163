/*
 * Narrows an issue query to the issues behind one cell of a report. The two SLA builders load the
 * report definition's JSON parameters to find the aggregate, group the query by date through
 * ReportFilterBuilderHelper.GetGroupedQuery, then add a predicate picked by column name. The
 * predicates come from IssueExpressionHelper and are combined with LinqKit's And, Or and Not. The
 * static helpers filter on attribute values of the issue or of its reporter organization, parsing
 * the grouping text by data type, and supply small predicates for issue type, closed date and
 * assignee. Apart from the report definition lookup, which runs at once, every method only adds
 * Where clauses to the query it is given.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.JavaScript;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters
{
    public partial class ReportFilterBuilder
    {

        public IQueryable<IssueEF> BuildGetIssueSLAAnalysisFilter(IQueryable<IssueEF> query, Guid reportId, string reportGroupingObjectId, string columnName)
        {
            // FirstOrDefault runs the lookup immediately. If no definition has this id it yields
            // null, and reading DataParameters then throws. AggregateField holds the enum's
            // integer value as text, so any non-numeric value makes int.Parse throw.
            var aggregate = (Aggregate)int.Parse(JsonConvert.DeserializeObject<ReportDataParameters>(_context.ReportDefinition.AsNoTracking()
                .Select(x => new { x.Id, x.DataParameters })
                .FirstOrDefault(x => x.Id == reportId)
                .DataParameters).AggregateField);

            // Groups on ClosedDate, which fits the next step that keeps only closed issues.
            query = ReportFilterBuilderHelper.GetGroupedQuery(query, aggregate, reportGroupingObjectId, "ClosedDate");

            // Open issues are dropped for every column of this analysis, including the assignee
            // total.
            query = query.Where(x => x.ClosedDate != null);

            // The assignee-total column and any unknown column name keep only the grouping and
            // closed-date filters.
            switch (columnName)
            {
                case "TotalWithoutSla":
                    query = query.Where(x => !x.IssueSLA.Any());
                    break;
                case "SlaOKInResolution":
                    // An OK issue has a resolution SLA that did not expire. The NOK case below
                    // differs only in requiring that it expired.
                    query = query.Where(IssueExpressionHelper.HasSLAInResolution().And(IssueExpressionHelper.NotSLAExpiredInResolution()));
                    break;
                case "SlaNOKInResolution":
                    query = query.Where(IssueExpressionHelper.HasSLAInResolution().And(IssueExpressionHelper.SLAExpiredInResolution()));
                    break;
                case REPORT_FILTER_ASSIGNEE_TOTAL:
                    break;
            }

            return query;
        }

        public IQueryable<IssueEF> BuildReportSLAPercentageDataFilter(IQueryable<IssueEF> query, Guid reportId, string reportGroupingObjectId, string? reportSubGroupingObjectId, string columnName)
        {
            var dataParameters = JsonConvert.DeserializeObject<ReportDataParameters>(_context.ReportDefinition.AsNoTracking()
                .Select(x => new { x.Id, x.DataParameters })
                .FirstOrDefault(x => x.Id == reportId)
                .DataParameters);
            var aggregate = (Aggregate)int.Parse(dataParameters.AggregateField);

            // This report groups on CreatedDate, whereas the SLA analysis groups on ClosedDate.
            query = ReportFilterBuilderHelper.GetGroupedQuery(query, aggregate, reportGroupingObjectId, "CreatedDate");

            Aggregate? subAggregate = null;
            // An empty value or the literal text "null" both mean there is no sub-grouping, and
            // reportSubGroupingObjectId is then ignored.
            if (!string.IsNullOrEmpty(dataParameters.SubAggregateField) && dataParameters.SubAggregateField != "null")
            {
                subAggregate = (Aggregate)int.Parse(dataParameters.SubAggregateField);
                // The sub-grouping is applied on top of the main grouping, so an issue must match
                // both.
                query = ReportFilterBuilderHelper.GetGroupedQuery(query, subAggregate.Value, reportSubGroupingObjectId, "CreatedDate");
            }

            // An unrecognised column name returns the grouped query with no SLA condition.
            switch (columnName)
            {
                case "IssueCount":
                    // An issue with a response SLA, a resolution SLA or both is counted once.
                    query = query.Where(IssueExpressionHelper.HasSLAInResponse().Or(IssueExpressionHelper.HasSLAInResolution()));
                    break;
                case "PercentOKInResponse":
                    query = query.Where(IssueExpressionHelper.HasSLAInResponse().And(IssueExpressionHelper.SLAExpiredInResponse().Not()));
                    break;
                case "PercentNOKInResponse":
                    query = query.Where(IssueExpressionHelper.HasSLAInResponse().And(IssueExpressionHelper.SLAExpiredInResponse()));
                    break;
                case "PercentOKInResolution":
                    query = query.Where(IssueExpressionHelper.HasSLAInResolution().And(IssueExpressionHelper.SLAExpiredInResolution().Not()));
                    break;
                case "PercentNOKInResolution":
                    query = query.Where(IssueExpressionHelper.HasSLAInResolution().And(IssueExpressionHelper.SLAExpiredInResolution()));
                    break;
            }
            return query;
        }

        /// <summary>
        /// The grouping text is parsed to match the attribute type. For example, "true" becomes a
        /// bool for Bit, and a GUID string becomes a Guid for DictionaryReference. Text that does
        /// not parse as that type throws.
        /// </summary>
        internal static IQueryable<IssueEF> FilterByIssueAttributeValue(IQueryable<IssueEF> query, AttributeDataType dataType, string grouping)
        {
            // Data types not listed leave the query unchanged.
            switch (dataType)
            {
                case AttributeDataType.Bit:
                    query = query.Where(x => x.AttributeValues.Any(y => y.BitValue == bool.Parse(grouping)));
                    break;
                case AttributeDataType.DateTime:
                    query = query.Where(x => x.AttributeValues.Any(y => y.DateTimeValue == DateTime.Parse(grouping)));
                    break;
                case AttributeDataType.Numeric:
                    query = query.Where(x => x.AttributeValues.Any(y => y.NumericValue == double.Parse(grouping)));
                    break;
                case AttributeDataType.String:
                    query = query.Where(x => x.AttributeValues.Any(y => y.StringValue == grouping));
                    break;
                case AttributeDataType.DictionaryReference:
                    query = query.Where(x => x.AttributeValues.Any(y => y.DictionaryValueId == new Guid(grouping)));
                    break;
                // Reference values are compared as plain strings, in the same way as String.
                case AttributeDataType.Reference:
                    query = query.Where(x => x.AttributeValues.Any(y => y.StringValue == grouping));
                    break;
            }

            return query;
        }

        /// <summary>
        /// Uses the same per-type matching as FilterByIssueAttributeValue, but over the reporter
        /// organization's attribute values.
        /// </summary>
        internal static IQueryable<IssueEF> FilterByReporterOrganizationAttributeValue(IQueryable<IssueEF> query, AttributeDataType dataType, string grouping)
        {
            switch (dataType)
            {
                case AttributeDataType.Bit:
                    query = query.Where(x => x.ReporterOrganization.AttributeValues.Any(y => y.BitValue == bool.Parse(grouping)));
                    break;
                case AttributeDataType.DateTime:
                    query = query.Where(x => x.ReporterOrganization.AttributeValues.Any(y => y.DateTimeValue == DateTime.Parse(grouping)));
                    break;
                case AttributeDataType.Numeric:
                    query = query.Where(x => x.ReporterOrganization.AttributeValues.Any(y => y.NumericValue == double.Parse(grouping)));
                    break;
                case AttributeDataType.String:
                    query = query.Where(x => x.ReporterOrganization.AttributeValues.Any(y => y.StringValue == grouping));
                    break;
                case AttributeDataType.DictionaryReference:
                    query = query.Where(x => x.ReporterOrganization.AttributeValues.Any(y => y.DictionaryValueId == new Guid(grouping)));
                    break;
                case AttributeDataType.Reference:
                    query = query.Where(x => x.ReporterOrganization.AttributeValues.Any(y => y.StringValue == grouping));
                    break;
            }

            return query;
        }

        internal static Expression<Func<IssueEF, bool>> HasIssueType(Guid id) => x => x.IssueTypeId == id;

        /// <summary>
        /// Only the calendar day is compared. An issue closed at 23:59 on 5 May matches the date 5
        /// May. Callers must use it only on issues that have a ClosedDate.
        /// </summary>
        internal static Expression<Func<IssueEF, bool>> HasClosedDate(DateOnly date) => x => DateOnly.FromDateTime(x.ClosedDate.Value) == date;

        /// <summary>
        /// An issue matches when any of its relations has this person in the Assignee context. A
        /// relation of the same person in any other context does not match.
        /// </summary>
        internal static IQueryable<IssueEF> FilterByAssignee(IQueryable<IssueEF> query, Guid assigneePersonId) =>
            query.Where(c =>
                    c.IssueRelationIssue.Any(r => r.PersonId == assigneePersonId && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                );
    }
}
