/*
 * Request body for changing a product type, carrying the create fields plus two audit fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Product.Commands;

/// <summary>
/// UpdatedDate and UpdatedByUserId are filled in by the handler.
/// </summary>
public class UpdateProductTypeCommand : UpdateCommand
{
    public TranslationDto Name { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Description { get; set; }
    public Guid? DescriptionId { get; set; }
    public Guid? AssetTypeId { get; set; }
    public bool RequireSerialNo { get; set; }
    /// <summary>
    /// Non-nullable, so while unset it holds DateTime.MinValue.
    /// </summary>
    public DateTime UpdatedDate { get; set; }
    public Guid? UpdatedByUserId { get; set; }
}
