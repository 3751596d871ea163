/*
 * Modal content for selecting documents, using a default view path or one given by subclasses.
 * Required only tests for null, so an empty DocumentIds list still passes validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Document;

public class SelectDocumentsVM : ModalContentVM
{
    public SelectDocumentsVM(string contentPartialViewName) : base(contentPartialViewName){}
    public SelectDocumentsVM() : base("Documents/SelectDocumentView"){}
    
    [Required(ErrorMessage = "No document selected!")]
    [Display(Name = "Documents")]
    public List<Guid>? DocumentIds { get; set; }
}
