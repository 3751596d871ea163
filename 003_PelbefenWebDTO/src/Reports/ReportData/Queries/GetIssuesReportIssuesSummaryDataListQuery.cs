/*
 * Requests the issue summary list, with grouping by an optional, nullable Aggregate code.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetIssuesReportIssuesSummaryDataListQuery : BaseListQuery
{
    public GetIssuesReportIssuesSummaryDataListQuery()
    {

    }

    public int? Aggregate { get; set; }
}
