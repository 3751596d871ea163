/*
 * Carries the issue and widget ids for the modal window that shows an issue widget.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class IssueWidgetWindowVM : ModalContentVM
{
    public Guid? IssueId { get; set; }
    public Guid? WidgetId { get; set; }

    public IssueWidgetWindowVM() : base("Issues/IssueWidgetWindowView")
    {

    }
}
