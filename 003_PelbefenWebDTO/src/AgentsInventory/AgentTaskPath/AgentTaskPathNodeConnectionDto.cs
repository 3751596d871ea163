/*
 * Represents a link from the ParentNodeId node to the ChildNodeId node, with OnTrue and OnFalse
 * flags and a Condition string. Each end appears both as an id and as a nested node object.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;

public class AgentTaskPathNodeConnectionDto : BaseDto
{
    public Guid Id { get; set; }
    public bool OnTrue { get; set; }
    public bool OnFalse { get; set; }

    public Guid ChildNodeId { get; set; }
    public AgentTaskNodeDto ChildNode { get; set; }

    public Guid ParentNodeId { get; set; }
    public AgentTaskNodeDto ParentNode { get; set; }

    public string Condition { get; set; }
}
