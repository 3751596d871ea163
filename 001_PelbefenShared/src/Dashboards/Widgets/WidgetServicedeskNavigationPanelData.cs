/*
 * Servicedesk navigation panel widget data, adding no members to WidgetData.
 */
namespace Pelbefen.Shared.Dashboards.Widgets;
public class WidgetServicedeskNavigationPanelData : WidgetData {
}
