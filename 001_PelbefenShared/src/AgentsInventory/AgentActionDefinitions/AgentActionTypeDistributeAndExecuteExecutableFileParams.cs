/*
 * Parameters for running an executable on agents: a nullable file resource id and an argument
 * string, with no validation attributes.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeDistributeAndExecuteExecutableFileParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.DistributeAndExecuteExecutableFile;

    public Guid? ExeFileResourceId { get; set; }

    public string Arguments { get; set; }
}
