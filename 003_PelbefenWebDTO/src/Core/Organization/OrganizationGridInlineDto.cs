/*
 * One organization as a grid row: scalar fields, an address split into city, street and zip code,
 * and registry numbers as plain text. Related data comes already formatted as strings (cost
 * centers, SLA contracts, billing rate). Contacts arrive as a list, and custom attributes as a
 * dictionary from attribute name to text. Id is a nullable Guid here, unlike the agent grid row.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Organization;

/// <summary>
/// One organization row of a grid, with its contacts and custom attribute values by attribute name.
/// </summary>
public class OrganizationGridInlineDto : BaseDto
{
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Code { get; set; }
    public Guid? OrganizationTypeId { get; set; }
    public Guid? LogoId { get; set; }
    public string NIP { get; set; }
    public string KRS { get; set; }
    public string REGON { get; set; }
    public string NationalIdNumber { get; set; }
    public string AddressCity { get; set; }
    public string AddressStreet { get; set; }
    public string AddressZipCode { get; set; }
    public bool Disabled { get; set; }
    public string MemberEmailMask { get; set; }
    public string ExternalKey { get; set; }
    /// <summary>
    /// These formatted fields are single strings built for display, so a grid can show them without
    /// further lookups.
    /// </summary>
    public string CostCentersFormatted { get; set; }
    public string SLAContractsFormatter { get; set; }
    public string OrganizationContractBillingRate { get; set; }
    public List<OrganizationGridInlineContactDto> Contacts { get; set; }
    /// <summary>
    /// Keyed by custom attribute name, with every value as text.
    /// </summary>
    public Dictionary<string, string> Values { get; set; }
}
