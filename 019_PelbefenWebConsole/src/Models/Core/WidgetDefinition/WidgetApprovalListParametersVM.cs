/*
 * Approval list widget parameters; they add no settings to the base.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetApprovalListParametersVM : WidgetParametersVM
    {
    }
}
