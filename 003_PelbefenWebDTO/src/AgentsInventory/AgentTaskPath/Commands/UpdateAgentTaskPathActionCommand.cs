/*
 * Updates a path node's settings and binds the node to an action definition.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class UpdateAgentTaskPathActionCommand : UpdateAgentTaskPathNodeCommand
{
    public Guid AgentActionDefinitionId { get; set; }
}
