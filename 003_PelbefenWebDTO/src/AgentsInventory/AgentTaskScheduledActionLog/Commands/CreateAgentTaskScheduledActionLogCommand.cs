/*
 * Submits one action's result under a scheduled-run log id. It has the same fields as the
 * action-log DTO except that DTO's own id. ExitCode, both outputs, the domain and the account may
 * be null.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Commands;

public class CreateAgentTaskScheduledActionLogCommand : CreateCommand
{
    public Guid AgentTaskScheduledLogId { get; set; }
    public Guid AgentActionDefinitionId { get; set; }
    public AgentTaskLogStatus Status { get; set; }
    public int DurationInMilliseconds { get; set; }
    public int? ExitCode { get; set; }
    public string? StandardOutput { get; set; }
    public string? ErrorOutput { get; set; }
    public string? DomainName { get; set; }
    public string? UserAccount { get; set; }
}
