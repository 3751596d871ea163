using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskPathNode table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskPathNodeEF : HorizonEntityBase
{
    public string Name { get; set; }
    public Guid? AgentActionDefinitionId { get; set; }
    public AgentActionDefinitionEF AgentActionDefinition { get; set; }
    public Guid? AgentTaskPathId { get; set; }
    public AgentTaskPathEF AgentTaskPath { get; set; }
    public ICollection<AgentTaskPathNodeConnectionEF> ChildConnections { get; set; }
    public ICollection<AgentTaskPathNodeConnectionEF> ParentConnections { get; set; }
    public bool Enabled { get; set; }
    public double? X { get; set; }
    public double? Y { get; set; }
    public bool ContinueOnError { get; set; }
    public int Timeout { get; set; }
    public AgentTaskPathNodeExecutionMode ExecutionMode { get; set; }
    public AgentTaskExecutionScope ExecutionSession { get; set; }
}
