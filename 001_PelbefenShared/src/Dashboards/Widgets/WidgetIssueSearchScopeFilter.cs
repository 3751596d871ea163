namespace Pelbefen.Shared.Dashboards.Widgets;

/// <summary>
/// Which issues the global search widget looks in; the view's chips carry the same numbers.
/// </summary>
public enum WidgetIssueSearchScopeFilter
{
    AllTime = 0,
    OpenOnly = 1,
}
