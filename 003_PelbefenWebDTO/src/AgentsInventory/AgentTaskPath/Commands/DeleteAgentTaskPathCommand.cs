/*
 * Deletes a task path using only the inherited delete-command fields.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class DeleteAgentTaskPathCommand : DeleteCommand
{
}
