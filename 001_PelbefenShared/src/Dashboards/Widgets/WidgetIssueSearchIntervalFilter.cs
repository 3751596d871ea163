namespace Pelbefen.Shared.Dashboards.Widgets;

/// <summary>
/// Time range the global search widget looks in; the view's chips carry the same numbers
/// (1 = last year).
/// </summary>
public enum WidgetIssueSearchIntervalFilter
{
    AllTime = 0,
    Interval = 1,
}
