/*
 * Asset management navigation panel parameters that add no members to WidgetParameters.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetAssetManagementNavigationPanelParameters : WidgetParameters
    {
    }
}
