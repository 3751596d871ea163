/*
 * Parameters for the CloseWindowsProcess action: the target process name and a ChildProcessess
 * flag, alongside the fields from the shared base.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeCloseWindowsProcessParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.CloseWindowsProcess;
    public string ProcessName { get; set; }
    public bool ChildProcessess { get; set; }
}
