/*
 * Parameters for copying several file resources to agents, with an optional destination directory.
 * FileResourceIds has no initializer, so it stays null until set.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeDistributeFilesParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.DistributeFiles;
    public List<Guid> FileResourceIds { get; set; }
    public string? DestinationDirectory { get; set; }

}
