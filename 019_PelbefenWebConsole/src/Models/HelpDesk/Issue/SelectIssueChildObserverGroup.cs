/*
 * Extends the user group picker for an issue's observer groups; ObserverGroupIds holds the chosen
 * groups and is null until set.
 */
using Pelbefen.Web.Console.Models.Core.UserGroup;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildObserverGroup : SelectUserGroupVM
    {
        public Guid ParentIssueId { get; set; }

        public List<Guid> ObserverGroupIds { get; set; }

        public SelectIssueChildObserverGroup() : base("Issues/SelectIssueChildObserverGroupView")
        {

        }
    }
}
