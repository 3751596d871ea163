namespace Pelbefen.Shared.Dashboards.Widgets
{
    /// <summary>
    /// Navigation button widget: a button with text, color and icon that links to URL.
    /// </summary>
    public class WidgetNavigationButtonData : WidgetData
    {
        public string URL { get; set; }
        public string Text { get; set; }
        public string Color { get; set; }
        public string Icon { get; set; }
    }
}
