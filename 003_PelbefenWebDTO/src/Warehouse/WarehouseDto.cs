/*
 * Read model of a warehouse with translation ids, nested translations and translated texts, a
 * code, a default flag and audit fields.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Warehouse;

/// <summary>
/// A warehouse; NameTranslated and DescriptionTranslated carry the texts in the caller's language.
/// </summary>
public class WarehouseDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public string NameTranslated { get; set; }
    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
    public string DescriptionTranslated { get; set; }
    public string Code { get; set; }
    public bool IsDefault { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedDate { get; set; }
    public string UpdatedBy { get; set; }
    public DateTime UpdatedDate { get; set; }
    public string RemovedBy { get; set; }
    /// <summary>
    /// RemovedDate is the only nullable date, so it may be empty while the creation and update
    /// times always hold a value.
    /// </summary>
    public DateTime? RemovedDate { get; set; }
}
