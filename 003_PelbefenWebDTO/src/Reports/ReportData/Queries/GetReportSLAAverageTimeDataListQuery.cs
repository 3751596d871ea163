using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Average SLA times, grouped by Aggregate and SubAggregate.
/// </summary>
public class GetReportSLAAverageTimeDataListQuery : BaseListQuery
{
    public int? Aggregate { get; set; }
    public int? SubAggregate { get; set; }
}
