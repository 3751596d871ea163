/*
 * Parameters with the same scope and interval filters as WidgetIssuesGlobalSearchData.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetIssuesGlobalSearchParameters : WidgetParameters
    {
        public WidgetIssueSearchScopeFilter ScopeFilter { get; set; }
        public WidgetIssueSearchIntervalFilter IntervalFilter { get; set; }
    }
}
