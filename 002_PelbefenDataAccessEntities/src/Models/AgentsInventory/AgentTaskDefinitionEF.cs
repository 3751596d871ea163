using Pelbefen.DataAccess.Entities.Models.TaskScheduler;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskDefinition table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskDefinitionEF : HorizonEntityBase
{
    public string Name { get; set; }
    public AgentTaskPathEF AgentTaskPath { get; set; }
    public Guid AgentTaskPathId { get; set; }
    public TaskSchedulerDefinitionEF TaskSchedulerDefinition { get; set; }
    public Guid? TaskSchedulerDefinitionId { get; set; }
    public AgentTaskDefinitionType Type { get; set; }
    public DateTime? LastScheduledExecutionDate { get; set; }
}
