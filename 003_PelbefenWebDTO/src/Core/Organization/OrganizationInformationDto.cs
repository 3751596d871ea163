using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Organization;

/// <summary>
/// A company found in the public business register by tax number or REGON.
/// </summary>
public class OrganizationInformationDto : BaseDto
{
    public string Name { get; set; }
    public string Address { get; set; }
    public string ZipCode { get; set; }
    public string City { get; set; }
    public string County { get; set; }
    public string State { get; set; }
    public string Commune { get; set; }
    public string PropertyNumber { get; set; }
    public string NIP { get; set; }
    public string REGON { get; set; }
}
