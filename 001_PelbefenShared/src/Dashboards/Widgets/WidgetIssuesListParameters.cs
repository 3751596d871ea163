/*
 * Issues-list widget settings, held as three strings: filters, sort order and view template.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Dashboards.Widgets;

public class WidgetIssuesListParameters : WidgetParameters {
    public string Filters { get; set; }
    public string Sort { get; set; }
    public string ViewTemplate { get; set; }
}
