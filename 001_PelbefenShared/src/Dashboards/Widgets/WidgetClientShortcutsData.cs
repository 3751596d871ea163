/*
 * Display settings for a client shortcuts widget: main and sub text, an optional background image
 * resource id, two show/hide flags, and pixel font sizes and bold flags for category names and
 * descriptions.
 */
using System;
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetClientShortcutsData : WidgetData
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
