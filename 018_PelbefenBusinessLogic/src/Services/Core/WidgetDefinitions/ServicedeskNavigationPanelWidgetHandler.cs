/*
 * Handles the "ServicedeskNavigationPanelWidget" type; the settings pass through the base
 * handler's JSON step, but this handler neither checks nor reads them and returns empty data.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{

    public class ServicedeskNavigationPanelWidgetHandler : WidgetHandler<WidgetServicedeskNavigationPanelParameters, WidgetServicedeskNavigationPanelData>
    {
        public ServicedeskNavigationPanelWidgetHandler() : base("ServicedeskNavigationPanelWidget")
        {
        }

        /// <summary>
        /// Ignores the settings entirely and returns a new, empty data object on each call.
        /// </summary>
        protected override WidgetServicedeskNavigationPanelData? OnGetData(WidgetServicedeskNavigationPanelParameters parameters)
        {
            return new WidgetServicedeskNavigationPanelData();
        }

        /// <summary>
        /// Returns OK for any settings, so nothing is rejected for this type.
        /// </summary>
        protected override CommandResult OnValidateParameters(WidgetServicedeskNavigationPanelParameters parameters)
        {
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
