using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// A related host or cluster shown on the details page, linked to its configuration item when there is one.
/// </summary>
public class VInfrastructureElementToDisplayDto : BaseDto
{
    public VInfrastructureElementToDisplayDto()
    {
    }

    public VInfrastructureElementToDisplayDto(string name)
    {
        Name = name;
    }

    public string Name { get; set; }
    public Guid? ConfigurationItemId { get; set; }
}
