/*
 * Picks a document panel type. The parameterless constructor leaves PanelType at the enum's
 * default, and the other constructor sets it directly.
 */
using Pelbefen.Shared.Common;
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetDocumentDetailsPanelParameters : WidgetParameters
    {
        public WidgetDocumentDetailsPanelParameters(DocumentPanelType panelType) : base()
        {
            PanelType = panelType;
        }
        public WidgetDocumentDetailsPanelParameters() : base() { }

        public DocumentPanelType PanelType { get; set; }

    }
}
