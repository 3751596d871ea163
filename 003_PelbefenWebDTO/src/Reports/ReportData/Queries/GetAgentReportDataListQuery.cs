/*
 * Extends the report data list query with an optional chart report module filter.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;
public class GetAgentReportDataListQuery : GetReportDataListQuery
{
    public ChartReportModule? Module { get; set; }
}
