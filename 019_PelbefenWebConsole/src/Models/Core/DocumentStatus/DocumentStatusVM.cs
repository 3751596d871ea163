/*
 * Modal form model for creating or editing a document status. Id, SystemStatusCode and Color are
 * nullable, while Name must be supplied for validation to pass.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.DocumentStatus;

namespace Pelbefen.Web.Console.Models.Core.DocumentStatus;

public class DocumentStatusVM: ModalContentVM
{
    public Guid? Id { get; set; }
    
    [Display(Name = "Name")]
    [Required]
    public string Name { get; set; }

    public Guid? SystemStatusCode { get; set; }
    
    [Display(Name = "Color")]
    public string? Color { get; set; }

    public DocumentStatusVM()
        : base("DocumentStatuses/EditableDocumentStatusView")
    {
    }
}
