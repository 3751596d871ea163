/*
 * Navigation button widget parameters: link, text, color and icon. All are plain strings with no
 * defaults, so each is null until set.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetNavigationButtonParametersVM : WidgetParametersVM
    {
        [Display(Name = "Link")]
        public string URL { get; set; }
        [Display(Name = "Text")]
        public string Text { get; set; }
        [Display(Name = "Color")]
        public string Color { get; set; }
        [Display(Name = "Icon")]
        public string Icon { get; set; }
    }
}
