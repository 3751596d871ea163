/*
 * Reservations calendar widget parameters; they add no settings to the base.
 */
using Pelbefen.Shared.Dashboards.Widgets;

using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetReservationsCalendarParametersVM : WidgetParametersVM
    {
    }
}
