using Pelbefen.Web.Console.Models.Others;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildFileAttachmentsVM : SelectAttachmentsVM
    {
        public Guid ParentDocumentId { get; set; }

        public SelectIssueChildFileAttachmentsVM() : base("Issues/SelectDocumentChildFileAttachmentsView", "Issues", default) { }

        /// <summary>
        /// The tenant id and the "Issues" area go to the base. The parameterless constructor (model
        /// binding) names the same view, so a refused post renders the dialog again.
        /// </summary>
        public SelectIssueChildFileAttachmentsVM(Guid tenantId) : base("Issues/SelectDocumentChildFileAttachmentsView", "Issues", tenantId) { }
    }
}
