/*
 * Input for creating an agent action definition. ActionCode arrives as a raw int rather than the
 * AgentActionType enum on the DTO.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;

public class CreateAgentActionDefinitionCommand : CreateCommand
{
    public string Name { get; set; } = default!;
    public string? Description { get; set; } = default!;
    public int ActionCode { get; set; } = default!;
    public string Parameters { get; set; } = default!;
}
