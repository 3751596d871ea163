/*
 * Update input for an agent action definition with the same four fields as the create command. No
 * id is declared here, so the target's identity must come from UpdateCommand.
 */
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;

public class UpdateAgentActionDefinitionCommand : UpdateCommand
{
    public string Name { get; set; } = default!;
    public string? Description { get; set; } = default!;
    public int ActionCode { get; set; } = default!;
    public string Parameters { get; set; } = default!;
}
