using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Reports.ReportData.Queries;

/// <summary>
/// User-defined chart report: groups by ChartCategoryField (and ChartField), aggregating
/// MetricsItem with Type, optionally limited by Condition and ConditionValue.
/// </summary>
public class GetReportDataListQuery : BaseListQuery
{
    public string ChartCategoryField { get; set; }

    public string ChartField { get; set; }

    public AggregateFunctionType Type { get; set; }

    public string MetricsItem { get; set; }

    public string Condition { get; set; }

    public double? ConditionValue { get; set; }

    public Aggregate DateAggregate { get; set; }

    public ChartType? ChartType { get; set; }
}
