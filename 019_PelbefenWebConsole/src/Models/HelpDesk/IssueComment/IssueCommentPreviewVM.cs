/*
 * Modal content carrying a data string into the comment preview view; the string constructor
 * chains to the parameterless one for the view path.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

public class IssueCommentPreviewVM : ModalContentVM
{
    public IssueCommentPreviewVM(string data) : this()
    {
        Data = data;
    }

    public IssueCommentPreviewVM() : base(@"Issues/CommentPreviewView")
    {

    }

    public string Data { get; set; }

}
