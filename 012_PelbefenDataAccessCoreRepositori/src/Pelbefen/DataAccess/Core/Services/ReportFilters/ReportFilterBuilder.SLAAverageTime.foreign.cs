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
        public IQueryable<IssueEF> BuildIssueSLAAverageTimeFilter(IQueryable<IssueEF> query, Guid reportId, string reportGroupingObjectId, string reportSubGroupingObjectId, string columnName)
        {
            // Only Id and DataParameters are selected so the lookup reads two columns, and
            // AsNoTracking keeps the definition out of the change tracker.
            var test = _context.ReportDefinition.AsNoTracking()
            .Select(x => new { x.Id, x.DataParameters })
            .FirstOrDefault(x => x.Id == reportId)
            .DataParameters;

            var dataParameters = JsonConvert.DeserializeObject<ReportDataParameters>(test);
            // AggregateField holds the enum's numeric value as text; a missing report makes
            // FirstOrDefault return null and the chained DataParameters access throws
            // NullReferenceException.
            var aggregate = (Aggregate)int.Parse(dataParameters.AggregateField);

            query = ReportFilterBuilderHelper.GetGroupedQuery(query, aggregate, reportGroupingObjectId);

            Aggregate? subAggregate = null;
            // A report saved without a sub-grouping may store the literal text "null" instead of
            // an empty value, so both forms must be skipped before int.Parse, which would throw on
            // either.
            if (!string.IsNullOrEmpty(dataParameters.SubAggregateField) && dataParameters.SubAggregateField != "null")
            {
                subAggregate = (Aggregate)int.Parse(dataParameters.SubAggregateField);
                query = ReportFilterBuilderHelper.GetGroupedQuery(query, subAggregate.Value, reportSubGroupingObjectId);
            }

            // An unknown column name leaves the query filtered by grouping only, so the cell shows
            // every issue in that group.
            switch (columnName)
            {
                case "AvgTimeInResponse":
                    // Only expired SLA records with the response action count, matching the issues
                    // that contribute an elapsed response time to the average.
                    query = query.Where(x => x.IssueSLA.Any(x => x.SLAStatus == SLAStatus.Expired && x.SLADefinition.SLAAction == SLAAction.RecordSLAInResponse));
                    break;
                case "AvgTimeInResolution":
                    query = query.Where(x => x.IssueSLA.Any(x => x.SLAStatus == SLAStatus.Expired && x.SLADefinition.SLAAction == SLAAction.RecordSLAInResolution));
                    break;
            }

            return query;
        }
    }
}
