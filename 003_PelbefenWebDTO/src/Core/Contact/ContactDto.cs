/*
 * Full read model of a contact: contact details, address, phones, attribute values and linked
 * organizations. Organizations starts as an empty list, so callers can add to it without a null
 * check. AttributeValues has no initializer and stays null unless set.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.DTO.Core.Contact;

public class ContactDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string EmailAddress { get; set; }
    /// <summary>
    /// Held as a single string, not as a list of addresses.
    /// </summary>
    public string ProxyEmailAddresses { get; set; }
    public string MobilePhone { get; set; }
    public string StationaryPhone { get; set; }
    public string AddressCity { get; set; }
    public string AddressStreet { get; set; }
    public string AddressZipCode { get; set; }
    public string AddressProvince { get; set; }
    public string AddressCountry { get; set; }
    public string Description { get; set; }
    public string FaxNumber { get; set; }
    public string WWWAddress { get; set; }
    public string ExternalKey { get; set; }
    public List<AttributeValueDto> AttributeValues { get; set; }
    public List<OrganizationDto> Organizations { get; set; } = new List<OrganizationDto>();
}
