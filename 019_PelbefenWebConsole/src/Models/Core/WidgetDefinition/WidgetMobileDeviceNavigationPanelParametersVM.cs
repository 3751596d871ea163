/*
 * Mobile device navigation panel parameters; no settings beyond the base.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetMobileDeviceNavigationPanelParametersVM : WidgetParametersVM
    {
    }
}
