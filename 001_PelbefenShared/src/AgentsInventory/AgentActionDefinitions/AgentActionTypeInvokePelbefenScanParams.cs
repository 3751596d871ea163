/*
 * Scan action parameters, with two independent boolean flags that select which scans the
 * InvokePelbefenScan action requests.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeInvokePelbefenScanParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.InvokePelbefenScan;
    public bool SoftwareScan { get; set; }
    public bool HardwareSoftwareScan { get; set; }
}
