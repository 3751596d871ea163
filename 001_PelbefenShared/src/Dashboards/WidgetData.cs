/*
 * Empty base type that widget data classes such as WidgetAnnouncementData extend.
 */
namespace Pelbefen.Shared.Dashboards
{
    public class WidgetData
    {
        public WidgetData() { }
    }
}
