/*
 * Create command that links one profile to one agent, naming each by its Guid id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;

public class AssignMobileDeviceProfileToAgentCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public Guid MobileDeviceProfileId { get; set; }
}
