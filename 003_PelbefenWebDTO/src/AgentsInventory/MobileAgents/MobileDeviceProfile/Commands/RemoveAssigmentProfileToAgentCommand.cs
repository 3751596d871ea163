/*
 * Delete command naming, by both Guid ids, the agent and the profile whose link is removed.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;

public class RemoveAssigmentProfileToAgentCommand : DeleteCommand
{
    public Guid AgentId { get; set; }
    public Guid MobileDeviceProfileId { get; set; }
}
