/*
 * Parameters carrying the same Title and Message pair as WidgetAnnouncementData.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetAnnouncementParameters : WidgetParameters
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
