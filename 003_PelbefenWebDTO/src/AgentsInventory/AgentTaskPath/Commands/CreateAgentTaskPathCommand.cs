/*
 * Requests a new task path that carries only a name and a description.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class CreateAgentTaskPathCommand : CreateCommand
{
    public string Name { get; set; }
    public string Description { get; set; }
}
