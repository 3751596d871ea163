/*
 * Read model of a product type with translation ids, nested translations, translated texts, an
 * asset type link and audit fields.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Product;

/// <summary>
/// A kind of product, optionally tied to an asset type.
/// </summary>
public class ProductTypeDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public string NameTranslated { get; set; }
    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
    public string DescriptionTranslated { get; set; }
    public Guid? AssetTypeId { get; set; }
    /// <summary>
    /// The asset type name comes flat beside the nullable AssetTypeId, with no nested asset type
    /// object.
    /// </summary>
    public string AssetTypeName { get; set; }
    public bool RequireSerialNo { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedDate { get; set; }
    public string UpdatedBy { get; set; }
    public DateTime UpdatedDate { get; set; }
    public string RemovedBy { get; set; }
    public DateTime? RemovedDate { get; set; }
}
