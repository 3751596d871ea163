using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// A tag set on a host or VM, with its category.
/// </summary>
public class VTagValueDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid CategoryId { get; set; }
    public Guid InfrastructureElementId { get; set; }
    public string TagIdUrn { get; set; }
    public string CategoryIdUrn { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    public string Category { get; set; }
}
