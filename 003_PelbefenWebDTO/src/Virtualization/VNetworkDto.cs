using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// A virtual network of a virtualization source.
/// </summary>
public class VNetworkDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string IdentificationKey { get; set; }
    public int VirtualizationSource { get; set; }
    public string? VlanId { get; set; }
}
