using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskScheduled table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskScheduledEF : HorizonEntityBase
{
    public Guid AgentTaskDefinitionId { get; set; }
    public AgentTaskDefinitionEF AgentTaskDefinition { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime ScheduledExecutionDate { get; set; }
    public AgentTaskScheduledStatus Status { get; set; }
    public string Error { get; set; }
    public DateTime CreatedDTO { get; set; }
    public DateTime LastUpdatedDTO { get; set; }
}
