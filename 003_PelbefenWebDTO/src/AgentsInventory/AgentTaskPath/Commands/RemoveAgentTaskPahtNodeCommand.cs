/*
 * Removes a single task path node using only the inherited delete-command fields.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class RemoveAgentTaskPahtNodeCommand : DeleteCommand
{
}
