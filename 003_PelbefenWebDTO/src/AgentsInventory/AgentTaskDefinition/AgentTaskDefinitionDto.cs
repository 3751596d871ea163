/*
 * Carries a task definition that links one task path by a required id and, optionally, one
 * scheduler definition. Each reference appears both as an id and as a nested object.
 */
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition;

public class AgentTaskDefinitionDto : BaseDto
{
    public Guid Id { get; set; }
    public AgentTaskPathDto AgentTaskPath { get; set; }
    public Guid AgentTaskPathId { get; set; }
    public TaskSchedulerDefinitionDto? TaskSchedulerDefinition { get; set; }
    public Guid? TaskSchedulerDefinitionId { get; set; }
}
