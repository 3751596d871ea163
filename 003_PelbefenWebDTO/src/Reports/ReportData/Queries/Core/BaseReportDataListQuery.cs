using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries.Core;

/// <summary>
/// Criteria shared by the built-in report queries: the aggregate field and the chart's category
/// and value fields.
/// </summary>
public class BaseReportDataListQuery : BaseListQuery
{
    public int? Aggregate { get; set; }

    public string? ChartCategoryField { get; set; }

    public string? ChartField { get; set; }
}
