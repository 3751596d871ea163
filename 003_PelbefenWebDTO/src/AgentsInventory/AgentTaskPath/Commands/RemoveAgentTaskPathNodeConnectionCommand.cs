/*
 * Deletes the connection named by its FromId and ToId nodes, alongside the inherited
 * delete-command fields.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class RemoveAgentTaskPathNodeConnectionCommand : DeleteCommand
{
    public Guid FromId { get; set; }
    public Guid ToId { get; set; }
}
