/*
 * Report widget parameters, which select a report by its Guid ReportId.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Dashboards.Widgets;

public class WidgetReportParameters : WidgetParameters {
    public Guid ReportId { get; set; }
}
