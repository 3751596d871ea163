/*
 * A condition attached to a form attribute through FormAttributeId. It compares a left operand,
 * given as a value or as an attribute definition, with a right operand through Operator.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Forms;

public class FormAttributeCondition : BaseModel
{
    public string? Name { get; set; }
    public int? ConditionType { get; set; }
    public string? Operator { get; set; }
    public string? LeftOperandValue { get; set; }
    public Guid? LeftOperandAttributeId { get; set; }
    public string? RightOperandValue { get; set; }

    public Guid FormAttributeId { get; set; }

    public AttributeDefinition LeftOperandAttribute { get; set; }
}
