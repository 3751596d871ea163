/*
 * Modal model for adding checklist items to an issue. At least a non-null list of item ids is
 * required.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class AddIssueChecklistItemVM : ModalContentVM
    {
        public AddIssueChecklistItemVM() : base("Issues/EditableIssueChecklistItemView")
        {
        }

        public AddIssueChecklistItemVM(Guid issueId) : base("Issues/EditableIssueChecklistItemView")
        {
            IssueId = issueId;
        }

        public Guid IssueId { get; set; }

        [Required]
        public List<Guid> ChecklistItemIds { get; set; }
    }
}
