/*
 * Widget parameters with no settings of their own beyond the base class.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetEmptyParametersVM : WidgetParametersVM
    {
    }
}
