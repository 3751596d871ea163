/*
 * Attachment selection model for the document in ParentDocumentId. The tenant constructor passes
 * the view path, "Documents" and the tenant id, while the other uses the base defaults.
 */
using Pelbefen.Web.Console.Models.Others;

namespace Pelbefen.Web.Console.Models.Core.Document;

public class SelectDocumentChildFileAttachmentsVM : SelectAttachmentsVM
{
    public Guid ParentDocumentId { get; set; }

    public SelectDocumentChildFileAttachmentsVM() : base()
    {
    }

    public SelectDocumentChildFileAttachmentsVM(Guid tenantId) : base("Documents/SelectDocumentChildFileAttachmentsView", "Documents", tenantId)
    {
    }
}
