using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Work time of issues grouped by Aggregate, in UnitType.
/// </summary>
public class GetReportWorkTimeDataListQuery : BaseListQuery
{
    public int? Aggregate { get; set; }
    public EReportUnitType UnitType { get; set; }
}
