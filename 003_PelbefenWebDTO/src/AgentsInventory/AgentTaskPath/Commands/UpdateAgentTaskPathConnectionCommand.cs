/*
 * Changes only the Condition string of an existing connection.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class UpdateAgentTaskPathConnectionCommand : UpdateCommand
{
    public string Condition { get; set; }
}
