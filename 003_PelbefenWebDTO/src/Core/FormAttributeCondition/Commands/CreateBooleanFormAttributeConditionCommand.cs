/*
 * Adds a single bool Value, which is false unless it is set.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateBooleanFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    public bool Value { get; set; }
}
