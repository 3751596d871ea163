/*
 * Modal model for picking persons to link to the document in ParentDocumentId, using the person
 * selection with a document-specific view.
 */
using Pelbefen.Web.Console.Models.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Document;

public class SelectDocumentChildPersonVM : SelectPersonVM
{
    public Guid ParentDocumentId { get; set; }

    public SelectDocumentChildPersonVM() : base("Documents/SelectDocumentChildPersonView")
    {
    }
}
