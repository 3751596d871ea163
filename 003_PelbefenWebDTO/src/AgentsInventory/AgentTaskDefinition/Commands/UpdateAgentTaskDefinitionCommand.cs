/*
 * Update input for an agent task definition that carries only name, task path and optional
 * scheduler. Schedule time, type and target lists from create are absent.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Security.AccessControl;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;

public class UpdateAgentTaskDefinitionCommand : UpdateCommand
{
    public string Name { get; set; } = default!;
    public Guid AgentTaskPathId { get; set; } = default!;
    public Guid? TaskSchedulerDefinitionId { get; set; } = default!;
}
