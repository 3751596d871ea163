/*
 * Read shape of a condition: a name, an integer ConditionType, an operator, left and right operand
 * values kept as strings, a form attribute key, and an optional left operand attribute with its
 * key.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.DTO.Core.FormAttributeCondition;

public class FormAttributeConditionDto : BaseDto
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public int? ConditionType { get; set; }

    public string? Operator { get; set; }

    public string? LeftOperandValue { get; set; }

    public Guid? LeftOperandAttributeId { get; set; }

    public string? RightOperandValue { get; set; }

    public Guid FormAttributeId { get; set; }

    public AttributeDefinitionDto? LeftOperandAttribute { get; set; }
}
