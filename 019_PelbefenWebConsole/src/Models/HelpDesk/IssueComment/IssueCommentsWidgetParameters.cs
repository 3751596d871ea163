/*
 * Comment widget settings read from JSON by IssueCommentFormVM; a zero editor height becomes 100.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

public class IssueCommentsWidgetParameters
{
    public int EditorHeightPx { get; set; }
    public bool IsInternalEntryChecked { get; set; }
}
