/*
 * Adds a Required list of conditional group keys; its explicit empty constructor does nothing
 * beyond the base constructor.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateUserFromConditionalGroupFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    public CreateUserFromConditionalGroupFormAttributeConditionCommand()
    {
    }

    [Required]
    public List<Guid> ConditionalGroupIds { get; set; }
}
