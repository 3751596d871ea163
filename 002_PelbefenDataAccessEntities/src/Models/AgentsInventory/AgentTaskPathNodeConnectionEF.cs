using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskPathNodeConnection table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskPathNodeConnectionEF : HorizonEntityBase
{
    public Guid ChildNodeId { get; set; }
    [InverseProperty(nameof(AgentTaskPathNodeEF.ParentConnections))]
    public AgentTaskPathNodeEF ChildNode { get; set; }
    public Guid ParentNodeId { get; set; }
    [InverseProperty(nameof(AgentTaskPathNodeEF.ChildConnections))]
    public AgentTaskPathNodeEF ParentNode { get; set; }
    public string Condition { get; set; }
}
