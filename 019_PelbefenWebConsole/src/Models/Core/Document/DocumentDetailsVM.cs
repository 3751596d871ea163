/*
 * Groups a document, an optional dashboard id and its related documents for a details view. Any of
 * these may be null.
 */
namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentDetailsVM
    {
        public DocumentVM? Document { get; set; }
        public Guid? DashboardId { get; set; }
        public List<DocumentVM>? RelatedDocuments { get; set; }
    }
}
