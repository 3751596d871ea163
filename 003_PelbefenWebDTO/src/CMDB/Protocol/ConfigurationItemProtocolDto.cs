/*
 * Flattens a configuration item DTO into a protocol record of plain display strings for one
 * language. The second constructor copies ids and names, resolving optional references to
 * null-safe text, and turns each user-defined attribute into a name, label and value entry.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

public class ConfigurationItemProtocolDto
{
    public ConfigurationItemProtocolDto()
    {
    }

    public ConfigurationItemProtocolDto(Web.DTO.CMDB.ConfigurationItem.ConfigurationItemDto dto, Shared.LanguageCode languageCode)
    {
        Id = dto.Id;
        CITypeId = dto.CITypeId.ToString() ?? "";
        CITypeName = dto.CIType?.Name.GetText(languageCode);
        Name = dto.Name;
        Description = dto.Description;
        AssetName = dto.Asset?.Name;
        PersonName = dto.Person?.FullName;
        // Gives "Name[Number]", for example "Manual[12]"; with no document the field is an empty
        // string rather than null.
        DocumentName = dto.Document != null ? (dto.Document?.Name + "[" + dto.Document?.Number + "]") : "";
        OrganizationName = dto.Organization?.Name;

        AttributeValues = [];
        dto.AttributeValues.ForEach(x =>
        {
            // Attributes carrying a system attribute code are left out, so only the rest are
            // listed.
            if (x.Attribute.SystemAttributeCode.HasValue == false)
            {
                AttributeValues.Add(new AttributeProtocolDto()
                {
                    Name = x.Attribute.Name,
                    Label = x.Attribute.LabelTranslated,
                    Value = x.StringValue
                });
            }
        });
        // Relation attributes start empty; this constructor adds none.
        RelationAttributes = [];
    }

    public System.Guid Id { get; set; }
    public string CITypeId { get; set; }
    public string CITypeName { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string AssetName { get; set; }
    public string PersonName { get; set; }
    public string DocumentName { get; set; }
    public string OrganizationName { get; set; }

    public System.Collections.Generic.List<AttributeProtocolDto> AttributeValues { get; set; }
    public System.Collections.Generic.List<AttributeProtocolDto> RelationAttributes { get; set; }
}
