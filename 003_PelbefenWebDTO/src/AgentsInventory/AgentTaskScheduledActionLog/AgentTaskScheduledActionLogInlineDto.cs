/*
 * Flattened action-log entry that adds the action definition's name and, optionally, the parent
 * run log as an inline object. These sit on top of the same outcome fields: status, duration in
 * milliseconds, exit code, standard and error output, domain and user account.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog;

public class AgentTaskScheduledActionLogInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public GetAgentTaskScheduledLogInlineDto? AgentTaskScheduledLog { get; set; }
    public Guid AgentTaskScheduledLogId { get; set; }
    public Guid AgentActionDefinitionId { get; set; }

    public string AgentActionDefinitionName { get; set; }
    public AgentTaskLogStatus Status { get; set; }
    public int DurationInMilliseconds { get; set; }
    public int? ExitCode { get; set; }
    public string? StandardOutput { get; set; }
    public string? ErrorOutput { get; set; }
    public string? DomainName { get; set; }
    public string? UserAccount { get; set; }
}
