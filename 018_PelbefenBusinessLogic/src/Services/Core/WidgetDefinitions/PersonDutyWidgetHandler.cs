/*
 * Handles the "PersonDutyWidget" type; settings are deserialized by the base handler but neither
 * checked nor used, and the data is an empty, default-constructed object.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{

    public class PersonDutyWidgetHandler : WidgetHandler<WidgetPersonDutyParameters, WidgetPersonDutyData>
    {
        public PersonDutyWidgetHandler() : base("PersonDutyWidget") { }

        /// <summary>
        /// Ignores the settings and builds a new data object on each call.
        /// </summary>
        protected override WidgetPersonDutyData? OnGetData(WidgetPersonDutyParameters parameters)
        {
            return new WidgetPersonDutyData();
        }

        /// <summary>
        /// Accepts any settings with an OK status.
        /// </summary>
        protected override CommandResult OnValidateParameters(WidgetPersonDutyParameters parameters)
        {
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
