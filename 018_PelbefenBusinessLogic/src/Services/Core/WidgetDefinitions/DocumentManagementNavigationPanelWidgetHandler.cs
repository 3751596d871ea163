/*
 * Serves the document management navigation panel widget, which has nothing to configure: the
 * parameters are ignored, an empty data object is returned, and validation accepts anything.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class DocumentManagementNavigationPanelWidgetHandler : WidgetHandler<WidgetDocumentManagementNavigationPanelParameters, WidgetDocumentManagementNavigationPanelData>
    {
        public DocumentManagementNavigationPanelWidgetHandler() : base("DocumentManagementNavigationPanelWidget")
        {
        }

        protected override WidgetDocumentManagementNavigationPanelData OnGetData(WidgetDocumentManagementNavigationPanelParameters parameters)
        {
            // A new default instance is built on each call, so no state is shared between
            // requests.
            return new WidgetDocumentManagementNavigationPanelData();
        }

        protected override CommandResult OnValidateParameters(WidgetDocumentManagementNavigationPanelParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
