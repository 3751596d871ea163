/*
 * Requests a connection from the FromId node to the ToId node, carrying a Condition string.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class CreateAgentTaskPathConnectionCommand : CreateCommand
{
    public Guid FromId { get; set; }
    public Guid ToId { get; set; }
    public string Condition { get; set; }
}
