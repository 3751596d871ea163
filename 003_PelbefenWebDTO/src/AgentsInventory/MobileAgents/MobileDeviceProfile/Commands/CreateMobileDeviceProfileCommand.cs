/*
 * Create command for a profile. Unlike the policy create command, it takes an int ProfileType,
 * with nullable Parameters and Description.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;

public class CreateMobileDeviceProfileCommand : CreateCommand
{
    public string Name { get; set; }
    public int ProfileType { get; set; }
    public string? Parameters { get; set; }
    public string? Description { get; set; }
}
