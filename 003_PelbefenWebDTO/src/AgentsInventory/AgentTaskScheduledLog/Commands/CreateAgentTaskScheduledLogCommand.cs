/*
 * Opens a run log for one agent id and one scheduled execution id, together with a log status
 * value.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;

public class CreateAgentTaskScheduledLogCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public Guid AgentTaskScheduledId { get; set; }
    public AgentTaskLogStatus Status { get; set; }
}
