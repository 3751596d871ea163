/*
 * Form model for a warehouse document and its item lines. It is built empty for model binding, for
 * a new document of a given type, or from a DTO. Assigning Type through the property also picks
 * the type-specific partial view, so the typed constructor, the DTO constructor and binding all
 * move ContentPartialViewName away from the generic form name passed to the base. Validate adds
 * one document-level rule on top of the attributes: the item list must hold at least one entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse;

public class WarehouseDocumentFormVM : ModalContentVM, IValidatableObject
{
    public Guid Id { get; set; }

    [Required]
    [Display(Name = "Warehouse")]
    public Guid WarehouseId { get; set; }

    [Display(Name = "Type")]
    public WarehouseDocumentType Type
    {
        get => type;
        set
        {
            type = value;
            // The path is the enum member's name plus "Form" under WarehouseDocuments; for a value
            // with no named member Enum.GetName returns null and the path becomes
            // "WarehouseDocuments/Form".
            this.ContentPartialViewName = "WarehouseDocuments/" + Enum.GetName(type) + "Form";
        }
    }
    private WarehouseDocumentType type;


    [Display(Name = "Number")]
    public string? Number { get; set; }

    [Display(Name = "Description")]
    public string? Description { get; set; }

    [Display(Name = "Status")]
    public WarehouseDocumentStatus Status { get; set; }
    
    [Display(Name = "Supplier")]
    public Guid? SupplierId { get; set; }

    [Display(Name = "Deliverer")]
    public Guid? DelivererId { get; set; }
    public string? DelivererName { get; set; }


    [Display(Name = "Recipient")]
    public Guid? RecipientId { get; set; }
    public string? RecipientName { get; set; }

    [Display(Name = "Document date")]
    public DateTime DocumentDate { get; set; }


    [Display(Name = "Invoice date")]
    public DateTime? InvoiceDate { get; set; }

    [Display(Name = "Invoice number")]
    public string? InvoiceNo { get; set; }

    [Required]
    [Display(Name = "Items")]
    public List<WarehouseDocumentItemFormVM> WarehouseDocumentItems { get; set; }

    [Display(Name = "Target warehouse")]
    public Guid? TargetWarehouseId { get; set; }

    /// <summary>
    /// Type is not assigned here, so the partial view name stays as the base constructor left it
    /// until Type is set, and DocumentDate keeps DateTime's default value.
    /// </summary>
    public WarehouseDocumentFormVM() : base("WarehouseDocuments/WarehouseDocumentForm")
    {
        WarehouseDocumentItems = new List<WarehouseDocumentItemFormVM>();
    }

    public WarehouseDocumentFormVM(WarehouseDocumentType type) : base("WarehouseDocuments/WarehouseDocumentForm")
    {
        this.Type = type;
        WarehouseDocumentItems = new List<WarehouseDocumentItemFormVM>();
        // Local server time, not UTC, becomes the default document date.
        DocumentDate = DateTime.Now;
    }


    public WarehouseDocumentFormVM(WarehouseDocumentDto? dto) : base("WarehouseDocuments/WarehouseDocumentForm")
    {
        Id = dto.Id;
        WarehouseId = dto.WarehouseId;
        Type = dto.Type;

      
        
        Number = dto.Number;
        Description = dto.Description;
        Status = dto.Status;
        SupplierId = dto.SupplierId;
        DelivererId = dto.DelivererId;
        DelivererName = dto.DelivererName;
        RecipientId = dto.RecipientId;
        RecipientName = dto.RecipientName;
        DocumentDate = dto.DocumentDate;
        InvoiceDate = dto.InvoiceDate;
        InvoiceNo = dto.InvoiceNo;
        // If the DTO has no item list this stays null, which Validate then reports as a
        // missing-items error.
        WarehouseDocumentItems = dto.WarehouseDocumentItems?.ConvertAll(x => new WarehouseDocumentItemFormVM(x));
        TargetWarehouseId = dto.TargetWarehouseId;
    }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        var localizationService = (IStringLocalizer<WarehouseDocumentFormVM>)validationContext.GetService(typeof(IStringLocalizer<WarehouseDocumentFormVM>));

        // [Required] rejects only a null list, not an empty one, so the count check covers the
        // empty case; the localizer comes from the validation context's services and returns the
        // key itself as text when no translation exists.
        if (WarehouseDocumentItems == null || WarehouseDocumentItems.Count == 0) yield return new ValidationResult(localizationService["Can't add document without items!"]);
    }
}
