/*
 * Reuses the document picker for issues, adding the parent issue id, a nullable relation context
 * and its own view path.
 */
using Pelbefen.Web.Console.Models.Core.Document;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildDocumentVM : SelectDocumentsVM
    {
        public Guid ParentIssueId { get; set; }

        public Guid? RelationContextId { get; set; }

        public SelectIssueChildDocumentVM() : base("Issues/SelectIssueChildDocumentView")
        {

        }
    }
}
