/*
 * Adds a Required list of role keys; its explicit empty constructor does nothing beyond the base
 * constructor.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateUserHasRoleFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    public CreateUserHasRoleFormAttributeConditionCommand()
    {
    }

    [Required]
    public List<Guid> RoleIds { get; set; }
}
