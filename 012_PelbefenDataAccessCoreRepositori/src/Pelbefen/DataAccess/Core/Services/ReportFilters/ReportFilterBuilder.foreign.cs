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

        public async Task<IQueryable<IssueEF>> BuildUserDefined(IQueryable<IssueEF> query, Guid reportId, String reportGroupingObjectId, String reportSubGroupingObjectId, String columnName) 
        {
            // Two round trips: first the application object ids linked to the report, then the
            // attribute Guids used to tell which built-in column set the report uses.
            var selectedColumnIds = await _context.ReportApplicationObject.Where(x => x.ReportDefinitionId == reportId).Select(x => x.ApplicationObjectId).ToListAsync();
            var selectedColumns = await _context.Attributes.Where(x => selectedColumnIds.Contains(x.Id)).Select(x => x.Guid).ToListAsync();

            // Reports with these ids are checked first and return at once. Column-based dispatch
            // below never sees them, even if their selected columns would match.
            if (reportId == Guid.Parse("693aeab3-a319-4006-a728-6d7213eaec49"))
            {
                return BuildBrivolixIssueMonthlyReportSummaryFilter(query, reportId, reportGroupingObjectId, reportSubGroupingObjectId, columnName);
            } else if (reportId == Guid.Parse("b65891f1-bb16-4443-81fa-74377875228f")) 
            {
                return BuildBrivolixIssueCategorySummaryFilter(query, reportId, reportGroupingObjectId, columnName);
            }
            
            if (reportId == Guid.Parse(ReportStyleByClientConstants.ReportNumberOfNewAndClosedIncidentsId))
            {
                return BuildReportNewedClosedFilter(query, reportId, reportGroupingObjectId, reportSubGroupingObjectId, columnName);
            }
            
            // Checked before the assignee report list. A report in that list that also selects
            // this column gets the SLA summary filter instead.
            if (selectedColumns.Contains(ProductConfigurationHardcodedNames.BUILT_IN_ASSETS_FILTER_ON_WEB_CATEGORY))
            {                
                return BuildIssueSummarySLAFilter(query, reportGroupingObjectId, columnName);            
            }           
            else if (ReportStyleByClientConstants.AllReportDefinitionIdsForIssueSummaryByAssignedPerson.Contains(reportId)) 
            {                
                return BuildAssigneePersonIncidentRequestSummaryFilter(query, reportId, reportGroupingObjectId, reportSubGroupingObjectId, columnName);                
            }
            
            // Reports matching no branch get the query back unfiltered.
            return query;
        }
    }
}
