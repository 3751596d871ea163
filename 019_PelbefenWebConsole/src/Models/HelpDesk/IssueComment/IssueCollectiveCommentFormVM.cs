/*
 * Modal content that pairs one comment form with a list of issue ids and file resource ids,
 * rendered through the collective comment edit view.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

using Pelbefen.Web.Console.Models.Others;

public class IssueCollectiveCommentFormVM : ModalContentVM
{

    public IssueCollectiveCommentFormVM() : base(@"Issues/EditableIssueCollectiveCommentView")
    {

    }

    public List<Guid> FileResourceIds { get; set; }

    public List<Guid> IssueIds { get; set; }

    public IssueCommentFormVM Comment { get; set; }
}
