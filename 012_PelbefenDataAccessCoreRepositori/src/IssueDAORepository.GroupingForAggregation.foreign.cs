using System.Security;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Linq.Dynamic.Core;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Core.Services.ReportFilters;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Kendo.Mvc.Extensions;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
	{

		/// <summary>
		/// Narrows the chart query to the rows behind one point of the report, chosen by the
		/// report's type code and chart type. An unknown or null report id returns the query
		/// unchanged.
		/// </summary>
		public async Task<IQueryable<IssueEF>> SetGroupingForAggregation(IQueryable<IssueEF> query, Guid? reportId, string? reportGroupingObjectId, string? reportSubGroupingObjectId, string? columnName, bool forWeb)
		{
			var reportFilterBuilder = new ReportFilterBuilder(_context);
			// Only the id, type code and chart type are loaded, untracked, because nothing here
			// changes the report definition.
			var systemCode = await _context.ReportDefinition.AsNoTracking()
				.Select(x => new { Id = x.Id, SystemCode = x.ReportDefinitionType.SystemCode, ChartType = x.ChartType})
				.FirstOrDefaultAsync(x => x.Id == reportId);
			// The null check is what makes reportId.Value below safe: a null id cannot match a
			// definition, so this returns before any branch runs.
			if (systemCode is null)
			{
				return query;
			}
			
			// User-defined reports get their own builder only as pie charts; other user-defined
			// charts fall through to BuildForIssue.
			if (systemCode.SystemCode == SystemReportDefinitionTypeCode.UserDefined
			    && systemCode.ChartType == ChartType.Pie)
			{
				query = await reportFilterBuilder.BuildUserDefined(query, reportId.Value, reportGroupingObjectId, reportSubGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.BrivolixIssueMonthlyReportSummary)
			{
				query = reportFilterBuilder.BuildBrivolixIssueMonthlyReportSummaryFilter(query, reportId.Value,
					reportGroupingObjectId,
					reportSubGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.BrivolixIssueCategorySummary)
			{
				query = reportFilterBuilder.BuildBrivolixIssueCategorySummaryFilter(query, reportId.Value,
					reportGroupingObjectId,
					columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.BrivolixIssueCRCategorySummary)
			{
				query = reportFilterBuilder.BuildBrivolixIssueCRCategorySummaryFilter(query, reportId.Value,
					reportGroupingObjectId,
					columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.IssueSummarySLA)
			{
				// This type is the only branch that does not pass the report id.
				query = reportFilterBuilder.BuildIssueSummarySLAFilter(query, 
					reportGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.AssigneePersonIncidentRequestSummary)
			{
				query = reportFilterBuilder.BuildAssigneePersonIncidentRequestSummaryFilter(query, reportId.Value,
					reportGroupingObjectId, reportSubGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.IssuesOpenClose)
			{
				query = reportFilterBuilder.BuildReportNewedClosedFilter(query, reportId.Value, reportGroupingObjectId,
					reportSubGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.SoltevoAssigneePersonIssueOpenClose)
			{
				query = reportFilterBuilder.BuildSoltevoAssigneePersonIssueOpenCloseFilter(query, reportId.Value,
					reportGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.IssueQuestionnaireFilledRelatedToNotFilled)
			{
				query = reportFilterBuilder.BuildIssueQuestionnaireFilledRelatedToNotFilledFilter(query, reportId.Value,
					reportGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.IssueQuestionnaireValue)
			{
				query = reportFilterBuilder.BuildIssueQuestionnaireValueFilter(query, reportId.Value,
					reportGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.IssueSLAAnalysis)
			{
				query = reportFilterBuilder.BuildGetIssueSLAAnalysisFilter(query, reportId.Value,
					reportGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.IssueSLAAverageTime)
			{
				query = reportFilterBuilder.BuildIssueSLAAverageTimeFilter(query, reportId.Value,
					reportGroupingObjectId, reportSubGroupingObjectId, columnName);
			}
			else if (systemCode.SystemCode == SystemReportDefinitionTypeCode.IssueSLAPercentage)
			{
				query = reportFilterBuilder.BuildReportSLAPercentageDataFilter(query, reportId.Value,
					reportGroupingObjectId, reportSubGroupingObjectId, columnName);
			}
			else
			{
				// All remaining type codes use the generic issue filter, which takes only the
				// grouping and ignores the sub-grouping and column.
				query = reportFilterBuilder.BuildForIssue(query, reportId.Value, reportGroupingObjectId);
			}
			
			
			return query;
		}
    }
}
