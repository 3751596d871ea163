/*
 * Create command for a mobile device policy. Name is declared non-nullable, while Parameters and
 * Description may be left null.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;

public class CreateMobileDevicePolicyCommand : CreateCommand
{
    public string Name { get; set; }
    public string? Parameters { get; set; }
    public string? Description { get; set; }
}
