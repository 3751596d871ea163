/*
 * Records the outcome of one action within a scheduled-run log. It holds the status, the duration
 * in milliseconds, an optional exit code, captured standard and error output, and the optional
 * domain and user account the action ran under.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog;

public class AgentTaskScheduledActionLogDto : BaseDto
{
    public Guid Id { get; set; }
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
