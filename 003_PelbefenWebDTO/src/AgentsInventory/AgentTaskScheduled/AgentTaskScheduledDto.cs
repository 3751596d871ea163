/*
 * Represents one scheduled execution of a task definition. It holds the creation and planned run
 * dates, a status, optional error text, and optionally the nested definition itself.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled;

public class AgentTaskScheduledDto : BaseDto
{
    public Guid AgentTaskDefinitionId { get; set; }
    public AgentTaskDefinitionDto? AgentTaskDefinition { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime ScheduledExecutionDate { get; set; }
    public AgentTaskScheduledStatus Status { get; set; }
    public string? Error { get; set; }
    
}
