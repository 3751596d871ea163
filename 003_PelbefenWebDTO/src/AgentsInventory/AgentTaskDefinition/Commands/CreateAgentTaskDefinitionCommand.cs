/*
 * Input for creating an agent task definition: name, task path, optional scheduler definition,
 * scheduled execution time and type, plus four lists of target ids.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;

public class CreateAgentTaskDefinitionCommand : CreateCommand
{
    public string Name { get; set; } = default!;
    public Guid AgentTaskPathId { get; set; } = default!;
    /// <summary>
    /// Nullable, so a task definition can be created without a scheduler definition.
    /// </summary>
    public Guid? TaskSchedulerDefinitionId { get; set; } = default!;
    public DateTime ScheduledExecutionDate { get; set; } = default!;
    public AgentTaskDefinitionType Type { get; set; } = default!;
    /// <summary>
    /// Each target list is initialised empty rather than null, so a caller may send only the lists
    /// it needs.
    /// </summary>
    public List<Guid> AgentIds { get; set; } = new();
    public List<Guid> OrganizationalStructureIds { get; set; } = new();
    public List<Guid> LocationStructureIds { get; set; } = new();
    public List<Guid> AgentConditionalGroupIds { get; set; } = new();
}
