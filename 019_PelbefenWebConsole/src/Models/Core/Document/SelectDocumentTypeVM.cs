/*
 * Modal content for choosing a document type. Because the id is a nullable Guid, Required fails
 * validation when no type was chosen.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Others;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class SelectDocumentTypeVM : ModalContentVM
    {
        public SelectDocumentTypeVM() : base("Documents/SelectDocumentTypeView"){}
        
        [Required]
        [Display(Name = "Document type")]
        public Guid? DocumentTypeId { get; set; }
    }
}
