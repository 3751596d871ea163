/*
 * Maps a core organization into a protocol record that keeps identity, code, NIP and address
 * fields, plus its non-system attribute values as name, label and value entries.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

using Pelbefen.Web.DTO.CMDB.Protocol;

public class OrganizationProtocolDto
{
    public OrganizationProtocolDto()
    {

    }

    /// <summary>
    /// dto and its AttributeValues must be non-null. The parameterless constructor instead leaves
    /// AttributeValues null.
    /// </summary>
    public OrganizationProtocolDto(Pelbefen.Web.DTO.Core.Organization.OrganizationDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
        Description = dto.Description;
        Code = dto.Code;
        NIP = dto.NIP;
        AddressCity = dto.AddressCity;
        AddressStreet = dto.AddressStreet;
        AddressZipCode = dto.AddressZipCode;

        // The list is created before filling, so the result is never null even when every source
        // attribute is skipped.
        AttributeValues = [];
        dto.AttributeValues.ForEach(x =>
        {
            // Attributes that carry a SystemAttributeCode are dropped, and the rest keep their
            // source order.
            if (!x.Attribute.SystemAttributeCode.HasValue)
            {
                AttributeValues.Add(new()
                {
                    Name = x.Attribute.Name,
                    Label = x.Attribute.LabelTranslated,
                    Value = x.StringValue
                });
            }
        });
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Code { get; set; }
    public string NIP { get; set; }
    public string AddressCity { get; set; }
    public string AddressStreet { get; set; }
    public string AddressZipCode { get; set; }

    public List<AttributeProtocolDto> AttributeValues { get; set; }
}
