/*
 * Describes one queued run of a task path for one agent, with its queue status and creation time.
 * Both the path and the agent appear as an id and as a nested object.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues;

public class AgentTaskQueueDto : BaseDto
{
    public Guid Id { get; set; }
    public AgentTaskPathDto AgentTaskPath { get; set; }
    public Guid AgentTaskPathId { get; set; }
    public AgentDto Agent { get; set; }
    public Guid AgentId { get; set; }
    public AgentTaskQueueStatus Status { get; set; }
    public DateTime CreatedDate { get; set; }
}
