using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Share of issues within SLA, grouped by Aggregate and SubAggregate.
/// </summary>
public class GetReportSLAPercentageDataListQuery : BaseListQuery
{
    public int? Aggregate { get; set; }
    public int? SubAggregate { get; set; }
}
