/*
 * Delete command for an agent action definition that adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;

public class DeleteAgentActionDefinitionCommand : DeleteCommand
{
}
