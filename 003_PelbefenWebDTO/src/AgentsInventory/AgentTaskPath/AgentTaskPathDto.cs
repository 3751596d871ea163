/*
 * Holds a named task path with a description and an optional collection of the nodes that belong
 * to it.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;

public class AgentTaskPathDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }

    public ICollection<AgentTaskNodeDto>? AgentTaskPathNodes { get; set; }
}
