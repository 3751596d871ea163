/*
 * Checklist widget model holding the task items and whether the widget is active.
 */
using Pelbefen.Web.Console.Models.Core.IssueChecklist;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class IssueChecklistWidgetVM
    {
        public bool IsActive { get; set; }

        public List<IssueChecklistItemVM> Tasks { get; set; }
    }
}
