/*
 * Read model of a product type for display, copied field by field from a ProductTypeDto. It keeps
 * both the editable per-language name and description and the server's already translated strings,
 * so a view can show either one without resolving languages itself.
 */
namespace Pelbefen.Web.Console.Models.Product;

using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.Product;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// One product type, built from a ProductTypeDto; the name and description travel both as
/// per-language sets and as resolved strings.
/// </summary>
public class ProductTypeVM
{
    public ProductTypeVM() { }

    public ProductTypeVM(ProductTypeDto dto, List<LanguageCode> avalaibleLanguages)
    {
        Id = dto.Id;
        Name = dto.Name != null ? TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages) : new TranslationInlineVM(avalaibleLanguages);
        // Copied as is, with no fallback, unlike Name, which becomes an empty translation set when
        // it is missing.
        NameTranslated = dto.NameTranslated;
        Description = dto.Description != null ? TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages) : new TranslationInlineVM(avalaibleLanguages);
        DescriptionTranslated = dto.DescriptionTranslated;
        AssetTypeId = dto.AssetTypeId;
        RequireSerialNo = dto.RequireSerialNo;
        CreatedDate = dto.CreatedDate;
    }

    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public TranslationInlineVM Name { get; set; }
    /// <summary>
    /// Uses the same Name label as the translation set, so both properties render with one caption.
    /// </summary>
    [Display(Name = "Name")]
    public string NameTranslated { get; set; }

    [Display(Name = "Description")]
    public TranslationInlineVM Description { get; set; }
    [Display(Name = "Description")]
    public string DescriptionTranslated { get; set; }

    [Display(Name = "Asset type")]
    public Guid? AssetTypeId { get; set; }

    [Display(Name = "Requires serial number")]
    public bool RequireSerialNo { get; set; }

    [Display(Name = "Created date")]
    public DateTime CreatedDate { get; set; }
}
