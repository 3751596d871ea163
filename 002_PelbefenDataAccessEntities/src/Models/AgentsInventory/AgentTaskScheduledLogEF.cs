using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskScheduledLog table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskScheduledLogEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public AgentEF Agent { get; set; }
    public Guid AgentTaskScheduledId { get; set; }
    public AgentTaskScheduledEF AgentTaskScheduled { get; set; }
    public AgentTaskLogStatus Status { get; set; }
    public Guid RuntimeId { get; set; }
}
