/*
 * Empty base type that widget parameter classes such as WidgetCounterParameters extend.
 */
namespace Pelbefen.Shared.Dashboards
{
    public class WidgetParameters
    {
        public WidgetParameters() { }
    }
}
