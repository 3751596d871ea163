/*
 * Modal model for picking organizations to link to the document in ParentDocumentId, using the
 * organization selection with a document-specific view.
 */
using Pelbefen.Web.Console.Models.Core.Organization;

namespace Pelbefen.Web.Console.Models.Core.Document;

public class SelectDocumentChildOrganizationVM : SelectOrganizationVM
{
    public Guid ParentDocumentId { get; set; }

    public SelectDocumentChildOrganizationVM() : base("Documents/SelectDocumentChildOrganizationView")
    {
    }
}
