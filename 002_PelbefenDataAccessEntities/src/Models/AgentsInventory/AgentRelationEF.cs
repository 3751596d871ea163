namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentRelation table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentRelationEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public Guid? AgentConditionalGroupId { get; set; }
}
