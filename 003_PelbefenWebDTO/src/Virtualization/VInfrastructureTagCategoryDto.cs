using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// A tag category of a virtual infrastructure.
/// </summary>
public class VInfrastructureTagCategoryDto : BaseDto
{
    public Guid Id { get; set; }
    public string VIdUrn { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    public string? Cardinality { get; set; }
}
