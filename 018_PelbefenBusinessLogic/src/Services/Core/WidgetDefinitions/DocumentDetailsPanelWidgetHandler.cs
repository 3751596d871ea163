/*
 * Serves the document details panel widget, whose only setting is the panel type; it is copied
 * from the parameters into the data object, and validation accepts any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class DocumentDetailsPanelWidgetHandler : WidgetHandler<WidgetDocumentDetailsPanelParameters, WidgetDocumentDetailsPanelData>
    {
        public DocumentDetailsPanelWidgetHandler() : base("DocumentDetailsPanelWidget")
        {
        }

        protected override WidgetDocumentDetailsPanelData OnGetData(WidgetDocumentDetailsPanelParameters parameters)
        {
            // Shares this shape with the issue details panel handler; only the parameter and data
            // types and the name passed to the base differ.
            return new WidgetDocumentDetailsPanelData()
            {
                PanelType = parameters.PanelType,
            };
        }

        protected override CommandResult OnValidateParameters(WidgetDocumentDetailsPanelParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
