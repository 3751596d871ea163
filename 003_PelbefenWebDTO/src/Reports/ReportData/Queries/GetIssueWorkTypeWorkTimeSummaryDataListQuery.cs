/*
 * Requests work time for each work log type. UnitType defaults to hours when the caller leaves it
 * unset, and UnitTypeMask is optional text.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetIssueWorkTypeWorkTimeSummaryDataListQuery : BaseListQuery
{
    public GetIssueWorkTypeWorkTimeSummaryDataListQuery()
    {

    }

    public EReportUnitType UnitType { get; set; } = EReportUnitType.Hours;

    public string? UnitTypeMask { get; set; }
}
