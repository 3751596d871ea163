using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Organization;

/// <summary>
/// A contact of an organization as shown in the organization grid.
/// </summary>
public class OrganizationGridInlineContactDto : BaseDto
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string Address { get; set; }
}
