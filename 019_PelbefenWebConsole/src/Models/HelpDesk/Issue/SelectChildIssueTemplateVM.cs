/*
 * Holds the parent issue, the optional issue type and the required template chosen in a modal that
 * picks an issue template for a child issue, plus a flag for adding the result as a parent
 * instead.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class SelectChildIssueTemplateVM : ModalContentVM
{
    public Guid ParentIssueId { get; set; }
    public Guid? IssueTypeId { get; set; }

    [Display(Name = "Issue template")]
    [Required(ErrorMessage = "Issue template is required!")]
    public Guid? IssueTemplateId { get; set; }

    public bool AddAsParent { get; set; }

    public SelectChildIssueTemplateVM() : base("Issues/SelectIssueChildIssueTemplateView")
    {
    }
}
