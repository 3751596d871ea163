/*
 * Changes a task path's name and description, using the inherited update fields to identify the
 * path.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class UpdateAgentTaskPathCommand : UpdateCommand
{
    public string Name { get; set; }
    public string Description { get; set; }
}
