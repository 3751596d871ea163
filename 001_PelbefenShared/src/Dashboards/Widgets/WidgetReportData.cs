/*
 * Report widget data, carrying a report's Guid identifier as ReportId.
 */
namespace Pelbefen.Shared.Dashboards.Widgets;

public class WidgetReportData : WidgetData {
    public Guid ReportId { get; set; }
}
