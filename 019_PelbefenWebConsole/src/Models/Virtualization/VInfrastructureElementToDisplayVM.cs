/*
 * Holds the name and optional configuration item id of a related cluster or host, copied from its
 * DTO.
 */
using System;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization;

public class VInfrastructureElementToDisplayVM
{
    public VInfrastructureElementToDisplayVM()
    {
    }

    public VInfrastructureElementToDisplayVM(VInfrastructureElementToDisplayDto dto)
    {
        Name = dto.Name;
        ConfigurationItemId = dto.ConfigurationItemId;
    }

    public string Name { get; set; }
    public Guid? ConfigurationItemId { get; set; }
}
