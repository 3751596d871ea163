namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentType table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTypeEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? SystemCode { get; set; }
    public ICollection<AgentEF> Agent { get; set; }
}
