/*
 * Delete command naming, by both Guid ids, the agent and the policy whose link is removed.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;

public class RemoveAssigmentPolicyToAgentCommand : DeleteCommand
{
    public Guid AgentId { get; set; }
    public Guid MobileDevicePolicyId { get; set; }
}
