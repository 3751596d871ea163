namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskPath table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskPathEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public ICollection<AgentTaskPathNodeEF> AgentTaskPathNodes { get; set; }
}
