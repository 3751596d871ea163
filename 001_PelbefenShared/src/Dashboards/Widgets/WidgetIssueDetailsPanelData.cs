/*
 * Issue details panel data recording which IssuePanelType the widget shows.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetIssueDetailsPanelData : WidgetData
    {

        public IssuePanelType PanelType { get; set; }

    }
}
