/*
 * Holds the fields of the product type dialog: the translated name and description, their stored
 * translation ids, a linked asset type and the serial-number flag. One constructor starts empty
 * translations for the available languages, and the other copies a ProductTypeDto for editing.
 */
namespace Pelbefen.Web.Console.Models.Product;

using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.Product;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Create/edit form of a product type; mapped to Create/UpdateProductTypeCommand.
/// </summary>
public class ProductTypeFormVM : ModalContentVM
{
    /// <summary>
    /// Model binding uses this constructor. Name and Description stay null until posted values fill
    /// them.
    /// </summary>
    public ProductTypeFormVM() { }

    public ProductTypeFormVM(List<LanguageCode> avalaibleLanguages)
    {
        Name = new TranslationInlineVM(avalaibleLanguages);
        Description = new TranslationInlineVM(avalaibleLanguages);
    }

    public ProductTypeFormVM(ProductTypeDto dto, List<LanguageCode> avalaibleLanguages)
    {
        Id = dto.Id;
        NameId = dto.NameId;
        // A missing translation falls back to an empty set for the same languages, so the editor
        // renders either way.
        Name = dto.Name != null ? TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages) : new TranslationInlineVM(avalaibleLanguages);
        DescriptionId = dto.DescriptionId;
        Description = dto.Description != null ? TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages) : new TranslationInlineVM(avalaibleLanguages);
        AssetTypeId = dto.AssetTypeId;
        RequireSerialNo = dto.RequireSerialNo;
    }

    /// <summary>
    /// This is not nullable, so a new product type keeps Guid.Empty here until it is saved.
    /// </summary>
    public Guid Id { get; set; }

    public Guid? NameId { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    public TranslationInlineVM Name { get; set; }

    public Guid? DescriptionId { get; set; }

    [Display(Name = "Description")]
    public TranslationInlineVM Description { get; set; }

    [Display(Name = "Asset type")]
    public Guid? AssetTypeId { get; set; }

    [Display(Name = "Requires serial number")]
    public bool RequireSerialNo { get; set; }
}
