/*
 * Holds a virtual network's id, name, virtualization source and VLAN id. The values are copied
 * from its DTO, or left unset by the parameterless constructor.
 */
using System;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization;

public class VNetworkVM
{
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public int VirtualizationSource { get; set; }
    public string VlanId { get; set; }

    public VNetworkVM()
    {
    }

    public VNetworkVM(VNetworkDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
        VirtualizationSource = dto.VirtualizationSource;
        VlanId = dto.VlanId;
    }
}
