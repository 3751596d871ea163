namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskDefinitionTarget table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskDefinitionTargetEF : HorizonEntityBase
{
    public Guid AgentTaskDefinitionId { get; set; }
    public AgentTaskDefinitionEF AgentTaskDefinition { get; set; }
    public Guid? AgentId { get; set; }
    public AgentEF Agent { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    public Guid? AgentConditionalGroupId { get; set; }
    public Guid? LocationStructureId { get; set; }
}
