/*
 * Creates a path node that is bound to one action definition by its id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class CreateAgentTaskPathActionCommand : CreateAgentTaskPathNodeCommand
{
    public Guid AgentActionDefinitionId { get; set; }
}
