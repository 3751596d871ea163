using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.OrganizationType;

/// <summary>
/// A kind of organization; SystemCode marks the built-in types.
/// </summary>
public class OrganizationTypeDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? SystemCode { get; set; }
}
