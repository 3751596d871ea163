/*
 * Counter widget parameters, holding only the counter type, an enum nested in
 * WidgetCounterParameters.
 */
using Pelbefen.Shared.Dashboards.Widgets;

using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetCounterParametersVM : WidgetParametersVM
    {
        public WidgetCounterParameters.WidgetCounterType CounterType { get; set; }
    }
}
