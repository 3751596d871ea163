/*
 * Handles reservation calendar widgets; the stored type name is "ReservationsCalendarWidget", with
 * a plural the class name lacks, and the data returned is always empty.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{

    public class ReservationCalendarWidgetHandler : WidgetHandler<WidgetReservationCalendarParameters, WidgetReservationCalendarData>
    {
        public ReservationCalendarWidgetHandler() : base("ReservationsCalendarWidget")
        {
        }

        /// <summary>
        /// Returns a fresh, empty data object regardless of the settings given.
        /// </summary>
        protected override WidgetReservationCalendarData? OnGetData(WidgetReservationCalendarParameters parameters)
        {
            return new WidgetReservationCalendarData();
        }

        /// <summary>
        /// Accepts every settings object with an OK status.
        /// </summary>
        protected override CommandResult OnValidateParameters(WidgetReservationCalendarParameters parameters)
        {
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
