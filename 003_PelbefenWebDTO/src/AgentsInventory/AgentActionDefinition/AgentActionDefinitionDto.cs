/*
 * Shape of an agent action definition as returned to callers: its id, name, optional description,
 * typed action code and parameter string, plus audit fields. The audit fields record both a
 * display name and a user id for whoever created or last updated it.
 */
using System;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition;

public class AgentActionDefinitionDto : BaseDto
{
    public Guid Id { get; set; } = default!;
    public string Name { get; set; } = default!;
    public string? Description { get; set; } = default!;
    /// <summary>
    /// Typed as AgentActionType here, while the create and update commands carry the same code as a
    /// plain int.
    /// </summary>
    public AgentActionType ActionCode { get; set; } = default!;
    public string Parameters { get; set; } = default!;

    public string? CreatedBy { get; set; } = default!;
    public Guid? CreatedByUserId { get; set; } = default!;
    public DateTime CreatedDate { get; set; } = default!;
    public string? UpdatedBy { get; set; } = default!;
    public Guid? UpdatedByUserId { get; set; } = default!;
    public DateTime UpdatedDate { get; set; } = default!;
}
