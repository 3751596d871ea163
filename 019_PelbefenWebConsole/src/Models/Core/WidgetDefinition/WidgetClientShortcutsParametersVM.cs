/*
 * Parameters for the client shortcuts widget. It holds fixed default main and sub texts, and a
 * background image given both as an upload model and as a resource id. It also holds display
 * options for the search panel, issue types and category fonts. Both font sizes start at 13 px and
 * both bold flags start at false.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetClientShortcutsParametersVM : WidgetParametersVM
    {
        public WidgetClientShortcutsParametersVM()
        {
            this.MainText = "Jak możemy Ci pomóc?";
            this.SubText = "Masz problem? Zgłoś go, a postaramy się jak najszybciej Ci pomóc...";
        }

        [Display(Name = "Main text")]
        public string MainText { get; set; }

        [Display(Name = "Subtext")]
        public string SubText { get; set; }

        [Display(Name = "Background image")]
        public ImageUploadVM BackgroundImage { get; set; }

        /// <summary>
        /// Held beside BackgroundImage; nothing in this class ties the two together.
        /// </summary>
        public Guid? BackgroundImageResourceId { get; set; }

        [Display(Name = "Hide search panel")]
        public bool HideSearchPanel { get; set; }

        [Display(Name = "Show issue types")]
        public bool ShowIssueTypes { get; set; }

        [Display(Name = "Category name font size (px)")]
        public int CategoryNameFontSizePx { get; set; } = 13;

        [Display(Name = "Category description font size (px)")]
        public int CategoryDescFontSizePx { get; set; } = 13;

        [Display(Name = "Bold category name")]
        public bool CategoryNameFontBold { get; set; }

        [Display(Name = "Bold category description")]
        public bool CategoryDescFontBold { get; set; }
    }
}
