/*
 * EF Core entity for one condition in a rule's condition graph. Operator compares a left operand,
 * either the literal LeftOperandValue or the attribute at LeftOperandAttributeId, with
 * RightOperandValue. A condition can point to a follow-up condition for the true branch, another
 * for the false branch, and a parent condition, so the type references itself three ways. Each of
 * those three links has its own inverse collection. RuleId ties the condition to a rule, and
 * RuleConditionActionRelation links it to actions.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public class RuleConditionDefinitionEF : HorizonEntityBase
{
    public RuleConditionDefinitionEF()
    {
        // These sets are created here so code can add children or action links to a new, untracked
        // condition without null checks before saving.
        InverseContinueWithCheckIfFalseNavigation = new HashSet<RuleConditionDefinitionEF>();
        InverseContinueWithCheckIfTrueNavigation = new HashSet<RuleConditionDefinitionEF>();
        InverseParentCondition = new HashSet<RuleConditionDefinitionEF>();
        RuleConditionActionRelation = new HashSet<RuleConditionActionRelationEF>();
    }

    public string? Name { get; set; }
    public string? Operator { get; set; }
    public string? LeftOperandValue { get; set; }
    public string? RightOperandValue { get; set; }
    /// <summary>
    /// Both follow-up keys are nullable, so either branch can have no next condition stored.
    /// </summary>
    public Guid? ContinueWithCheckIfTrue { get; set; }
    public Guid? ContinueWithCheckIfFalse { get; set; }
    /// <summary>
    /// The true branch and the false branch each have their own flag, so actions can be invoked on
    /// either outcome, both outcomes or neither.
    /// </summary>
    public bool InvokeActionsIfTrue { get; set; }
    public bool InvokeActionsIfFalse { get; set; }
    public Guid? RuleId { get; set; }
    public Guid? ParentConditionId { get; set; }
    public Guid? LeftOperandAttributeId { get; set; }
    public int? ConditionType { get; set; }

    public RuleConditionDefinitionEF? ContinueWithCheckIfFalseNavigation { get; set; }
    public RuleConditionDefinitionEF? ContinueWithCheckIfTrueNavigation { get; set; }
    public RuleConditionDefinitionEF? ParentCondition { get; set; }
    public RuleDefinitionEF? Rule { get; set; }
    /// <summary>
    /// Three navigations point from this type to itself. EF cannot infer by itself which collection
    /// pairs with which reference, so each inverse is tied explicitly by InverseProperty.
    /// </summary>
    [InverseProperty(nameof(RuleConditionDefinitionEF.ContinueWithCheckIfFalseNavigation))]
    public ICollection<RuleConditionDefinitionEF> InverseContinueWithCheckIfFalseNavigation { get; set; }
    [InverseProperty(nameof(RuleConditionDefinitionEF.ContinueWithCheckIfTrueNavigation))]
    public ICollection<RuleConditionDefinitionEF> InverseContinueWithCheckIfTrueNavigation { get; set; }
    [InverseProperty(nameof(RuleConditionDefinitionEF.ParentCondition))]
    public ICollection<RuleConditionDefinitionEF> InverseParentCondition { get; set; }
    public ICollection<RuleConditionActionRelationEF> RuleConditionActionRelation { get; set; }
    public AttributeDefinitionEF? LeftOperandAttribute { get; set; }
}
