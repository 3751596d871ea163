/*
 * Person duty widget parameters; no settings beyond the base.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetPersonDutyParametersVM : WidgetParametersVM
    {
    }
}
