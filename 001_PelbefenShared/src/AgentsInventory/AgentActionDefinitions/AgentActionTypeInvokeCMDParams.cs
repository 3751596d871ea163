/*
 * Parameters for the InvokeCMD action, holding the command string to run on agents.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeInvokeCMDParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.InvokeCMD;
    public string Command { get; set; }
}
