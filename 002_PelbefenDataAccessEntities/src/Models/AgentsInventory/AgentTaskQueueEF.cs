using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the AgentTaskQueue table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentTaskQueueEF : HorizonEntityBase
{
    public AgentTaskPathEF AgentTaskPath { get; set; }
    public Guid AgentTaskPathId { get; set; }
    public AgentEF Agent { get; set; }
    public Guid AgentId { get; set; }
    public AgentTaskQueueStatus Status { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime QueuedAt { get; set; }
    public Guid SourceRequestId { get; set; }
}
