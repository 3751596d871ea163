/*
 * Counter widget result: an integer value plus a details string.
 */
namespace Pelbefen.Shared.Dashboards.Widgets;
public class WidgetCounterData : WidgetData
{
    public int Value { get; set; }
    public string Details { get; set; }
}
