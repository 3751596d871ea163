using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;

/// <summary>
/// Updates a rule. Module and BusinessObject are absent, so they cannot be changed through this
/// command.
/// </summary>
public class UpdateRuleDefinitionCommand : UpdateCommand
{
    /// <summary>
    /// Is Rule relation active.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public bool IsActive { get; set; }

    public bool IsAgent { get; set; }

    /// <summary>
    /// Name of ruleset
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; } = null!;

    /// <summary>
    /// Compose additional info for agents about this rule.
    /// </summary>
    [MaxLength(1024, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string? Description { get; set; }

    /// <summary>
    /// This is the ID of the condition by which all actions in this ruleset will run sorting.
    /// </summary>
    public string? Sorting { get; set; }

    /// <summary>
    /// the same by second condition
    /// </summary>
    public string? SecondSorting { get; set; }

    /// <summary>
    /// Index position in the list.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int OrderIndex { get; set; }

    /// <summary>
    /// Sending null for any of these links may unlink it; which one depends on the handler.
    /// </summary>
    public Guid? TriggeringEventId { get; set; }

    public Guid? ScheduleId { get; set; }

    public Guid? StartingConditionId { get; set; }
}
