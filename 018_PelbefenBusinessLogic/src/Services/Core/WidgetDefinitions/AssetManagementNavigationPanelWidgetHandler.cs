/*
 * Serves the asset management navigation panel widget, which has nothing to configure. Its data
 * object is created empty, with no field taken from the parameters, and validation accepts any
 * parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class AssetManagementNavigationPanelWidgetHandler : WidgetHandler<WidgetAssetManagementNavigationPanelParameters, WidgetAssetManagementNavigationPanelData>
    {
        public AssetManagementNavigationPanelWidgetHandler() : base("AssetManagementNavigationPanelWidget")
        {
        }

        protected override WidgetAssetManagementNavigationPanelData OnGetData(WidgetAssetManagementNavigationPanelParameters parameters)
        {
            // The parameters are ignored, so every call yields an equivalent default-constructed
            // object.
            return new WidgetAssetManagementNavigationPanelData();
        }

        protected override CommandResult OnValidateParameters(WidgetAssetManagementNavigationPanelParameters parameters)
        {
            // Always reports OK; no field is checked.
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
