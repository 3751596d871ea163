/*
 * Requests the SLA analysis list, grouped by a required integer Aggregate code.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;


namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetIssueSLAAnalysisReportDataListQuery : BaseListQuery
{
    public GetIssueSLAAnalysisReportDataListQuery()
    {

    }

    public int Aggregate { get; set; }
}
