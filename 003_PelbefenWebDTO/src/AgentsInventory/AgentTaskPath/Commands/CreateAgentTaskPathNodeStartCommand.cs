/*
 * Creates a path's start node. The constructor presets Name to "Start" so callers need not set it,
 * though they can still overwrite it.
 */
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class CreateAgentTaskPathNodeStartCommand : CreateAgentTaskPathNodeCommand
{
    public CreateAgentTaskPathNodeStartCommand()
    {
        this.Name = "Start";
    }
}
