/*
 * Document details panel data recording which DocumentPanelType the widget shows.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetDocumentDetailsPanelData : WidgetData
    {

        public DocumentPanelType PanelType { get; set; }

    }
}
