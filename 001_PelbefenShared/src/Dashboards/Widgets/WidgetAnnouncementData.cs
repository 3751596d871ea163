/*
 * Title and message text of an announcement widget.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetAnnouncementData : WidgetData
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
