using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Issues past their SLA over time, grouped by Aggregate and SubAggregate.
/// </summary>
public class GetReportInTimeSLAExpiredDataListQuery : BaseListQuery
{
    public int? Aggregate { get; set; }
    public int? SubAggregate { get; set; }
}
