/*
 * Read model of a catalogue product that pairs foreign ids with optional nested DTOs, and carries
 * prices, unit, vendor data and audit fields.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Automation;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Product;

/// <summary>
/// A product of the catalogue; NameTranslated and DescriptionTranslated carry the texts in the
/// caller's language.
/// </summary>
public class ProductDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid ProductTypeId { get; set; }
    /// <summary>
    /// A reference type with no initializer, so it stays null unless filled, while ProductTypeId
    /// always holds a value.
    /// </summary>
    public ProductTypeDto ProductType { get; set; }
    public string Identifier { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public string NameTranslated { get; set; }
    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
    public string DescriptionTranslated { get; set; }
    public ProductStatus Status { get; set; }
    public Guid? ImageFileResourceId { get; set; }
    public FileResourceDto ImageFileResource { get; set; }
    public ProductCollectionType CollectionType { get; set; }
    /// <summary>
    /// Net and gross prices travel as separate decimals beside the VAT rate, and no code in this
    /// type derives one from the other.
    /// </summary>
    public decimal NetPrice { get; set; }
    public decimal GrossPrice { get; set; }
    public VATRate VATRate { get; set; }
    public WarehouseProductUnit Unit { get; set; }
    public string Vendor { get; set; }
    public string Model { get; set; }
    public Guid? TaskTemplateDefinitionId { get; set; }
    public TaskTemplateDefinitionDto TaskTemplateDefinition { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedDate { get; set; }
    public string UpdatedBy { get; set; }
    public DateTime UpdatedDate { get; set; }
    /// <summary>
    /// RemovedDate is the only nullable audit date, so it can be absent while the creation and
    /// update dates always hold a value.
    /// </summary>
    public string RemovedBy { get; set; }
    public DateTime? RemovedDate { get; set; }
}
