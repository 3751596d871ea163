/*
 * Modal model for choosing child documents of the document in ParentDocumentId, reusing the
 * document selection with its own view path.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Document;

public class SelectChildDocumentVM : SelectDocumentsVM
{
    public SelectChildDocumentVM() : base("Documents/SelectChildDocumentView")
    {
    }

    public Guid ParentDocumentId { get; set; }
}
