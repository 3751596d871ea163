/*
 * Holds the status chosen in a modal for closing an issue; a null status fails validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class SelectClosingStatusVM : ModalContentVM
{
    [Required]
    [Display(Name = "Status")]
    public Guid? StatusId { get; set; }

    public SelectClosingStatusVM() : base("Issues/SelectClosingStatusView")
    {
    }
}
