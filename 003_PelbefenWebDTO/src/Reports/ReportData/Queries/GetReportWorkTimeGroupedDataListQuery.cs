using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// Work time grouped by period, in UnitType (CustomMask uses UnitTypeMask), taken from WorklogColumn.
/// </summary>
public class GetReportWorkTimeGroupedDataListQuery : BaseListQuery
{
    public EReportUnitType UnitType { get; set; }
    public string? UnitTypeMask { get; set; }
    public string? WorklogColumn { get; set; }
}
