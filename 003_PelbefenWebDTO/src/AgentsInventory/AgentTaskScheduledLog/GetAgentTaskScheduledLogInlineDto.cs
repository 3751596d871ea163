/*
 * Flattened run-log view holding its agent id and scheduled-execution id, the agent's name and the
 * log status.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;

public class GetAgentTaskScheduledLogInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid AgentId { get; set; }
    public Guid AgentTaskScheduledId { get; set; }
    public string AgentName { get; set; }
    public AgentTaskLogStatus Status { get; set; }
}
