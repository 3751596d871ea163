/*
 * Flattened view of a scheduled task execution. Instead of nesting the definition, it carries the
 * task path's name and id directly. It also holds the execution's own id, its creation and planned
 * dates, its status and optional error text.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled;

public class AgentTaskScheduledInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime ScheduledExecutionDate { get; set; }
    public AgentTaskScheduledStatus Status { get; set; }
    public string? Error { get; set; }
    public string AgentTaskPathName { get; set; }
    public Guid AgentTaskPathId { get; set; }
}
