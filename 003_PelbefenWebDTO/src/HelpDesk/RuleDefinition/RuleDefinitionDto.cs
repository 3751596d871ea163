using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.EventDefinition;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleActionRelation;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition;

/// <summary>
/// Read model of an automation rule. It may carry a triggering event, a schedule and a starting
/// condition, each as an id plus an optional loaded object.
/// </summary>
public class RuleDefinitionDto : BaseDto
{
    /// <summary>
    /// Identifier of entity
    /// </summary>
    public Guid? Id { get; set; }

    /// <summary>
    /// Is Rule relation active.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Name of ruleset
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Compose additional info for agents about this rule.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Type of assignment <see cref="Enums.HelpDesk.ObjectKind"/>
    /// </summary>
    public int? BusinessObject { get; set; }

    /// <summary>
    /// Type of assignment <see cref="Enums.Core.ModuleCode"/>
    /// </summary>
    public int Module { get; set; }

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
    public int OrderIndex { get; set; }

    /// <summary>
    /// Counter for rule atioms
    /// </summary>
    public int ActionCount { get; set; }


    /// <summary>
    /// Event that starts the rule; TriggeringEvent holds the loaded object when it is present.
    /// </summary>
    public Guid? TriggeringEventId { get; set; }

    /// <summary>
    /// Numeric code of the triggering event; GetRuleDefinitionListQuery filters on this field.
    /// </summary>
    public int? TriggeringEventCode { get; set; }

    /// <summary>
    /// Flag that is copied through unchanged on create and update.
    /// </summary>
    public bool IsAgent { get; set; }

    /// <summary>
    /// Scheduler definition that runs the rule; see ScheduleRuleCommand.
    /// </summary>
    public Guid? ScheduleId { get; set; }

    /// <summary>
    /// Condition checked before the rule's actions run; StartingCondition holds the loaded object.
    /// </summary>
    public Guid? StartingConditionId { get; set; }

    public EventDefinitionDto? TriggeringEvent { get; set; }

    public TaskSchedulerDefinitionDto? Schedule { get; set; }

    public RuleConditionDefinitionDto? StartingCondition { get; set; }

    /// <summary>
    /// Ordered links between the rule and its actions; null when they are not loaded.
    /// </summary>
    public List<RuleActionRelationDto>? RuleActionRelation { get; set; }
}
