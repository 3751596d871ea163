/*
 * Starts a run log from a task queue entry, given that entry's id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;

public class StartAgentTaskScheduledLogCommand : CreateCommand
{
    public Guid AgentTaskQueueId { get; set; }
}
