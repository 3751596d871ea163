/*
 * Adds the parent issue id and an optional relation context to the contact picker, with its own
 * issue view path.
 */
using Pelbefen.Web.Console.Models.Core.Contact;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildContactVM : SelectContactVM
    {
        public Guid ParentIssueId { get; set; }

        public Guid? RelationContextId { get; set; }

        public SelectIssueChildContactVM() : base("Issues/SelectIssueChildContactView")
        {

        }
    }
}
