/*
 * Scope and interval filter values of an issue global search widget.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetIssuesGlobalSearchData : WidgetData
    {

        public WidgetIssueSearchScopeFilter ScopeFilter { get; set; }
        public WidgetIssueSearchIntervalFilter IntervalFilter { get; set; }

    }
}
