/*
 * Issue list widget data that keeps filters, sort and view template as strings.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetIssuesListData : WidgetData
    {
        public string Filters { get; set; }
        public string Sort { get; set; }
        public string ViewTemplate { get; set; }
    }
}
