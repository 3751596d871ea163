/*
 * Extends the user group picker for an issue; RelationContextId has an internal setter, so only
 * code in this assembly assigns it.
 */
using Pelbefen.Web.Console.Models.Core.UserGroup;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildUserGroupVM : SelectUserGroupVM
    {
        public Guid ParentIssueId { get; set; }

        public Guid? RelationContextId { get; internal set; }

        public SelectIssueChildUserGroupVM() : base("Issues/SelectIssueChildUserGroupView")
        {

        }
    }
}
