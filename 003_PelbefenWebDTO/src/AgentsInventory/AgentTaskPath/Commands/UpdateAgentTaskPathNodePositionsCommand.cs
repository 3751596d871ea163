using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

/// <summary>
/// Updates positions of all nodes in a task path. Position is not part of base commands, so handled via a dedicated one keeps things simple.
/// </summary>
public class UpdateAgentTaskPathNodePositionsCommand : Command
{
    /// <summary>
    /// All nodes in the list should belong to this path.
    /// </summary>
    public Guid AgentTaskPathId { get; set; }
    public string LayoutType { get; set; }
    public List<AgentTaskNodeDto> Nodes { get; set; }
}
