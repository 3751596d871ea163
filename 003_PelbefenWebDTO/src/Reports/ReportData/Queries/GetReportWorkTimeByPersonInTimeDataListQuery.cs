using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Work time per person over time, grouped by AggregateField and SubAggregateField.
/// </summary>
public class GetReportWorkTimeByPersonInTimeDataListQuery : BaseListQuery
{
    public int? AggregateField { get; set; }
    public int? SubAggregateField { get; set; }
    public EReportUnitType UnitType { get; set; }
    public string? UnitTypeMask { get; set; }
    public string? WorklogColumn { get; set; }
}
