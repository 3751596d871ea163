/*
 * Update command for a profile carrying name, parameters and description; unlike the create
 * command, it has no ProfileType.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;

public class UpdateMobileDeviceProfileCommand : UpdateCommand
{
    public string Name { get; set; }
    public string? Parameters { get; set; }
    public string? Description { get; set; }
}
