/*
 * Entity for a rule with an active flag, module and optional business object, sorting and order
 * fields, and an optional schedule and starting condition. Related events, actions and conditions
 * are reached through relation collections.
 */
using Pelbefen.DataAccess.Entities.Models.TaskScheduler;

namespace Pelbefen.DataAccess.Entities.Models;

public class RuleDefinitionEF : HorizonEntityBase
{
    /// <summary>
    /// Only RuleEventRelation is created here. RuleActionRelation and RuleConditionDefinition stay
    /// null on a new instance until they are assigned or loaded by EF.
    /// </summary>
    public RuleDefinitionEF()
    {
        RuleEventRelation = new HashSet<RuleEventRelationEF>();
    }

    public bool IsActive { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public int Module { get; set; }
    public int? BusinessObject { get; set; }
    public string? Sorting { get; set; }
    public string? SecondSorting { get; set; }
    public int OrderIndex { get; set; }
    /// <summary>
    /// cache column, need to maintain using database triggers
    /// </summary>
    public int ActionCount { get; set; }
    public bool IsAgent { get; set; }
    public DateTime? LastScheduledExecutionDate { get; set; }
    /// <summary>
    /// This is the key of StartingCondition, one of the RuleConditionDefinitionEF rows.
    /// </summary>
    public Guid? StartingConditionId { get; set; }
    public Guid? ScheduleId { get; set; }

    public TaskSchedulerDefinitionEF? Schedule { get; set; }
    public RuleConditionDefinitionEF? StartingCondition { get; set; }
    public ICollection<RuleActionRelationEF> RuleActionRelation { get; set; }
    public ICollection<RuleConditionDefinitionEF> RuleConditionDefinition { get; set; }
    public ICollection<RuleEventRelationEF> RuleEventRelation { get; set; }
}
