/*
 * Create command that links one policy to one agent, naming each by its Guid id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;

public class AssignMobileDevicePolicyToAgentCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public Guid MobileDevicePolicyId { get; set; }
}
