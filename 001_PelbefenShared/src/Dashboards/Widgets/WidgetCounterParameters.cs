/*
 * Chooses what a counter widget counts. NewIssues is the enum's only member, so an unset
 * CounterType is NewIssues.
 */
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetCounterParameters : WidgetParameters
    {
        public enum WidgetCounterType
        {
            NewIssues
        }
        public WidgetCounterType CounterType { get; set; }
    }
}
