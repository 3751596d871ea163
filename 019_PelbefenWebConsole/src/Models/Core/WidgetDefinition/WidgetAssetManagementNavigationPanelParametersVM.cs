/*
 * Asset management navigation panel widget parameters; no settings beyond the base.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetAssetManagementNavigationPanelParametersVM : WidgetParametersVM
    {
    }
}
