/*
 * Service-state action parameters: the Windows service name and the AgentServiceOperationType
 * operation to apply to it.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeUpdateWindowsServiceStateParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.UpdateWindowsServiceState;
    public string ServiceName { get; set; }
    public AgentServiceOperationType Operation { get; set; }
}
