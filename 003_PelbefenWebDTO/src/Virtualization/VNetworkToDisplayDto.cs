using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// A network connected to a host or VM, linked to its configuration item when there is one.
/// </summary>
public class VNetworkToDisplayDto : BaseDto
{
    public VNetworkToDisplayDto()
    {
    }

    public VNetworkToDisplayDto(string name)
    {
        Name = name;
    }

    public string Name { get; set; }
    public Guid? ConfigurationItemId { get; set; }
}
