/*
 * Serves the issue category quick access navigation panel widget, which takes no settings. Both
 * the data step and the validation step ignore the parameters, returning an empty data object and
 * an OK result.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class IssueCategoryQuickAccessNavigationPanelWidgetHandler : WidgetHandler<WidgetIssueCategoryQuickAccessNavigationPanelParameters, WidgetIssueCategoryQuickAccessNavigationPanelData>
    {
        public IssueCategoryQuickAccessNavigationPanelWidgetHandler() : base("IssueCategoryQuickAccessNavigationPanelWidget")
        {
        }

        protected override WidgetIssueCategoryQuickAccessNavigationPanelData OnGetData(WidgetIssueCategoryQuickAccessNavigationPanelParameters parameters)
        {
            // Returns a default data object on each call; the parameters are not read.
            return new WidgetIssueCategoryQuickAccessNavigationPanelData();
        }

        protected override CommandResult OnValidateParameters(WidgetIssueCategoryQuickAccessNavigationPanelParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
