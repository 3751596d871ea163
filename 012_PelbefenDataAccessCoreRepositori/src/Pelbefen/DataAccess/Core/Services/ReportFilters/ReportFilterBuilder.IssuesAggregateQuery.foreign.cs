using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Reports;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters 
{
    public partial class ReportFilterBuilder
    {
        /// <summary>
        /// Narrows an issue query by a saved report's grouping, then by its sub-grouping; each step
        /// filters the query returned by the one before.
        /// </summary>
        public async Task<IQueryable<IssueEF>> BuildIssuesAggregateQuery(Guid reportId, IQueryable<IssueEF> query, string reportGroupingObjectId, string? reportSubGroupingObjectId)
        {
            var dataParams = await _context.ReportDefinition.AsNoTracking()
                .Where(x => x.Id == reportId)
                .Select(x => new
                {
                    DataParameters = x.DataParameters
                }).FirstOrDefaultAsync();

            // The report's data parameters are stored as JSON text and read here with no change
            // tracking.
            ReportDataParameters? parameters = JsonConvert.DeserializeObject<ReportDataParameters>(dataParams.DataParameters);

            // Report Group By
            query = await ApplyReportGrouping(query, parameters.CategoryField, reportGroupingObjectId);

            //Sub Report Group By
            query = await ApplyReportGrouping(query, parameters.Field, reportSubGroupingObjectId);

            return query;
        }
    }
}
