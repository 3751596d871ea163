/*
 * PowerShell script action parameters. The script resource id is required and nullable, so an
 * unset value fails validation, and arguments are free text.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeDistributeAndExecutePowerShellScriptParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.DistributeAndExecutePowerShellScript;

    [Required]
    public Guid? PsResourceId { get; set; }
    public string Arguments { get; set; }
}
