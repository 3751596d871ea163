/*
 * Servicedesk navigation panel parameters; no settings beyond the base.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetServicedeskNavigationPanelParametersVM: WidgetParametersVM
    {
    }
}
