/*
 * Issue report data query that reuses the general report data list query unchanged.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueReportDataListQuery : GetReportDataListQuery
{
}
