/*
 * Parameters for an announcement widget: an optional title and message, both labelled for the
 * form.
 */
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetAnnouncementParametersVM : WidgetParametersVM
    {
        [Display(Name = "Title")]
        public string? Title { get; set; }

        [Display(Name = "Message")]
        public string? Message { get; set; }
    }
}
