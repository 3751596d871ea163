/*
 * Entity for one condition of a conditional user group. Operator compares a left operand, the
 * literal LeftOperandValue or the attribute at LeftOperandAttributeId, with RightOperandValue.
 * UserConditionalGroupEF lists these in ConditionDefinitions.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public class UserConditionDefinitionEF : HorizonEntityBase
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Operator { get; set; }
    public string? LeftOperandValue { get; set; }
    public string? RightOperandValue { get; set; }
    public Guid? UserConditionalGroupId { get; set; }
    public Guid? LeftOperandAttributeId { get; set; }

    public UserConditionalGroupEF UserConditionalGroup { get; set; }
    public AttributeDefinitionEF? LeftOperandAttribute { get; set; }
}
