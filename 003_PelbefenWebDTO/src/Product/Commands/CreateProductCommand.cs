using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Product.Commands;

/// <summary>
/// Name and Description are stored as translations; the product's other fields come in as
/// attribute values.
/// </summary>
public class CreateProductCommand : CreateCommand
{
    public Guid? ProductTypeId { get; set; }
    public TranslationDto Name { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Description { get; set; }
    public Guid? DescriptionId { get; set; }
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}
