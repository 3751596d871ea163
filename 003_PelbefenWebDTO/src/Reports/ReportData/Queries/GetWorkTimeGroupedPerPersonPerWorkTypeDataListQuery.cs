using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Work time per person and work type, in UnitType (CustomMask uses UnitTypeMask), taken from WorkLogColumn.
/// </summary>
public class GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery : BaseListQuery
{
    public EReportUnitType UnitType { get; set; }
    public string? UnitTypeMask { get; set; }
    public string? WorkLogColumn { get; set; }
}
