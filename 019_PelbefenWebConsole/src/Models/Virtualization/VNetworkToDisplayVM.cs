/*
 * Holds the name and optional configuration item id of a related network, copied from its DTO.
 */
using System;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization;

public class VNetworkToDisplayVM
{
    public VNetworkToDisplayVM()
    {
    }

    public VNetworkToDisplayVM(VNetworkToDisplayDto dto)
    {
        Name = dto.Name;
        ConfigurationItemId = dto.ConfigurationItemId;
    }

    public string Name { get; set; }
    public Guid? ConfigurationItemId { get; set; }
}
