/*
 * Lists the queue entries for one required agent id. Status is nullable, so callers may omit it.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Queries;

public class GetAgentTaskQueueForAgent : BaseListQuery
{
    public Guid AgentId { get; set; }

    public AgentTaskQueueStatus? Status { get; set; }
}
