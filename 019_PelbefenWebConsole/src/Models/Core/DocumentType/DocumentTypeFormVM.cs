/*
 * Modal content for editing a document type, carrying the type's view model and an optional image
 * upload.
 */
using Pelbefen.Web.Console.Models.Others;

namespace Pelbefen.Web.Console.Models.Core.DocumentType
{
    public class DocumentTypeFormVM : ModalContentVM
    {
        public DocumentTypeFormVM() : base("DocumentTypes/EditableDocumentTypeView") { }

        public DocumentTypeVM? DocumentType { get; set; }
        
        public ImageUploadVM? ImageUpload { get; set; }
    }
}
