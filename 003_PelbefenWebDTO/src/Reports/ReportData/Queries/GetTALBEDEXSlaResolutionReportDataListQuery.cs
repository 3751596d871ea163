/*
 * Requests the SLA resolution report with a unit type and an optional mask. Unlike the work time
 * query, UnitType has no initializer here, so it starts at the enum's zero value.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Core;


namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

public class GetTALBEDEXSlaResolutionReportDataListQuery : BaseReportDataListQuery
{
    public GetTALBEDEXSlaResolutionReportDataListQuery()
    {

    }

    public EReportUnitType UnitType { get; set; }


    public string? UnitTypeMask { get; set; }
}
