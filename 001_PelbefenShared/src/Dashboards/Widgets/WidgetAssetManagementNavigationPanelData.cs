/*
 * Asset management navigation panel data that adds no members to WidgetData.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetAssetManagementNavigationPanelData : WidgetData
    {
    }
}
