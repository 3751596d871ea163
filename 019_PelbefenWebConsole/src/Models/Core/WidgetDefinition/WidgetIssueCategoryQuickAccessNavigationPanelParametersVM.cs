/*
 * Issue category quick access navigation panel parameters; no settings beyond the base.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetIssueCategoryQuickAccessNavigationPanelParametersVM : WidgetParametersVM
    {
    }
}
