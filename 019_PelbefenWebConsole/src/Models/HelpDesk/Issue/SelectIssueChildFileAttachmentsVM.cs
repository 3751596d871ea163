using Pelbefen.Web.Console.Models.Others;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildFileAttachmentsVM : SelectAttachmentsVM
    {
        public Guid ParentDocumentId { get; set; }

        public SelectIssueChildFileAttachmentsVM() : base() { }

        /// <summary>
        /// The tenant id and the "Issues" area go to the base. The parameterless constructor passes
        /// no view name.
        /// </summary>
        public SelectIssueChildFileAttachmentsVM(Guid tenantId) : base("Issues/SelectDocumentChildFileAttachmentsView", "Issues", tenantId) { }
    }
}
