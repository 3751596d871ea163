/*
 * Filters report definition types by an optional module and an optional business object code.
 */
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;

public class GetReportDefinitionTypeListQuery:BaseListQuery
{
    public ChartReportModule? Module { get; set; }
    public int? BusinessObject { get; set; }
}
