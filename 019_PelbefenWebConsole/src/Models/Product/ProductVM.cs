/*
 * Form model for a product, built from a ProductDto and the list of available languages. Name,
 * Description and the product type are turned into language-aware sub-models. Each Status flag
 * compares Status with one ProductStatus value. SelectProductTypeVM is a separate modal that asks
 * for the product type.
 */
namespace Pelbefen.Web.Console.Models.Product;

using Pelbefen.Shared;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;
using System;
using System.Collections.Generic;

public class ProductVM
{
    public Guid Id { get; set; }

    [Display(Name = "Product type")]
    public ProductTypeVM ProductType { get; set; }

    [Display(Name = "Identifier")]
    public string Identifier { get; set; }

    [Required, Display(Name = "Name")]
    public TranslationInlineVM Name { get; set; }
    /// <summary>
    /// Both this and Name are marked required, so validation needs a value in each.
    /// </summary>
    [Required, Display(Name = "Name")]
    public string NameTranslated { get; set; }

    [Display(Name = "Description")]
    public TranslationInlineVM Description { get; set; }
    [Display(Name = "Description")]
    public string DescriptionTranslated { get; set; }
    [Display(Name = "Status")]
    public ProductStatus Status { get; set; }
    /// <summary>
    /// Each flag is true only for its one status, so a status with no flag here leaves all four
    /// false.
    /// </summary>
    public bool isUnpublished => Status == ProductStatus.Unpublished;
    public bool isInStock => Status == ProductStatus.InStock;
    public bool isOutOfStock => Status == ProductStatus.OutOfStock;
    public bool isDiscontinued => Status == ProductStatus.Discontinued;
    public Guid? ImageFileResourceId { get; set; }
    public FileResourceVM? ImageFileResource { get; set; }
    [Display(Name = "Net price")]
    public decimal NetPrice { get; set; }
    [Display(Name = "Gross price")]
    public decimal GrossPrice { get; set; }
    [Display(Name = "Vendor")]
    public string? Vendor { get; set; }
    [Display(Name = "Model")]
    public string? VendorModel { get; set; }
    [Display(Name = "Unit")]
    public WarehouseProductUnit Unit { get; set; }
    [Display(Name = "Created date")]
    public DateTime CreatedDate { get; set; }
    [Display(Name = "VAT rate")]
    public VATRate VATRate { get; set; } = VATRate.VATStandard;

    /// <summary>
    /// ProductType stays null when the DTO has none. Description falls back to an empty
    /// TranslationInlineVM for the given languages, but Name is passed to FromDto with no null
    /// check. Only the image id is copied, so ImageFileResource stays null. Unit is never assigned
    /// and keeps its default. VendorModel is read from the DTO's Model.
    /// </summary>
    public ProductVM(
        ProductDto dto, 
        List<LanguageCode> avalaibleLanguages
    )
    {
        Id = dto.Id;
        ProductType = dto.ProductType != null ? new ProductTypeVM(dto.ProductType, avalaibleLanguages) : null;
        Identifier = dto.Identifier;
        Name = TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages);
        Description = dto.Description != null ? TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages) : new TranslationInlineVM(avalaibleLanguages);
        Status = dto.Status;
        ImageFileResourceId = dto.ImageFileResourceId;
        NetPrice = dto.NetPrice;
        GrossPrice = dto.GrossPrice;
        VATRate = dto.VATRate;
        Vendor = dto.Vendor;
        VendorModel = dto.Model;
        NameTranslated = dto.NameTranslated;
        DescriptionTranslated = dto.DescriptionTranslated;
        CreatedDate = dto.CreatedDate;
    }
}

public class SelectProductTypeVM : ModalContentVM
{
    /// <summary>
    /// The Guid is nullable so that an unselected value arrives as null and fails the Required
    /// check.
    /// </summary>
    [Required]
    [Display(Name = "Product type")]
    public Guid? ProductTypeId { get; set; }

    /// <summary>
    /// The partial view name is fixed, so this modal always renders the same view.
    /// </summary>
    public SelectProductTypeVM() : base("Products/SelectProductTypeView")
    {
    }
}
