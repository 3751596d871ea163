/*
 * Parameters with the same nine properties as WidgetClientShortcutsData. BackgroundImageResourceId
 * is nullable, and the int font sizes stay 0 unless set.
 */
using System;
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetClientShortcutsParameters : WidgetParameters
    {
        public string MainText { get; set; }
        public string SubText { get; set; }
        public Guid? BackgroundImageResourceId { get; set; }
        public bool HideSearchPanel { get; set; }
        public bool ShowIssueTypes { get; set; }
        public int CategoryNameFontSizePx { get; set; }
        public bool CategoryNameFontBold { get; set; }
        public int CategoryDescFontSizePx { get; set; }
        public bool CategoryDescFontBold { get; set; }
    }
}
