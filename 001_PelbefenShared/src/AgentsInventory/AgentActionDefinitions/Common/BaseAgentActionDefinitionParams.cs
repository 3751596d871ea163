/*
 * Base for action parameters. Each subclass fixes ActionType, and all subclasses share Id, Name
 * and Description.
 */
namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;

public abstract class BaseAgentActionDefinitionParams {
    public abstract AgentActionType ActionType { get; }

    public Guid? Id { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
}
