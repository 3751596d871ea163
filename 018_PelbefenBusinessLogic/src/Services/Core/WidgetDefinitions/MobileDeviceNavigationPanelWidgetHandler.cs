/*
 * Serves the mobile device navigation panel widget, which has no settings: the parameters are
 * ignored, an empty data object is returned, and validation reports OK unconditionally.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class MobileDeviceNavigationPanelWidgetHandler : WidgetHandler<WidgetMobileDeviceNavigationPanelParameters, WidgetMobileDeviceNavigationPanelData>
    {
        public MobileDeviceNavigationPanelWidgetHandler() : base("MobileDeviceNavigationPanelWidget")
        {
        }

        protected override WidgetMobileDeviceNavigationPanelData OnGetData(WidgetMobileDeviceNavigationPanelParameters parameters)
        {
            // A new default instance is built on each call, independent of the parameters and of
            // earlier calls.
            return new WidgetMobileDeviceNavigationPanelData();
        }

        protected override CommandResult OnValidateParameters(WidgetMobileDeviceNavigationPanelParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
