/*
 * Handles the "NavigationButtonWidget" type by turning its deserialized settings into display
 * data, copying URL, text, color and icon across unchanged; validation accepts any settings.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class NavigationButtonWidgetHandler : WidgetHandler<WidgetNavigationButtonParameters, WidgetNavigationButtonData>
    {
        public NavigationButtonWidgetHandler() : base("NavigationButtonWidget")
        {
        }

        /// <summary>
        /// Copies the four fields one to one without filling defaults, so whatever the settings
        /// leave unset is unset in the returned data too.
        /// </summary>
        protected override WidgetNavigationButtonData? OnGetData(WidgetNavigationButtonParameters parameters)
        {
            return new WidgetNavigationButtonData()
            {
                URL = parameters.URL,
                Text = parameters.Text,
                Color = parameters.Color,
                Icon = parameters.Icon
            };
        }

        /// <summary>
        /// Returns OK without inspecting the settings, so validation succeeds whenever
        /// deserialization in the base handler does not throw.
        /// </summary>
        protected override CommandResult OnValidateParameters(WidgetNavigationButtonParameters parameters)
        {
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
