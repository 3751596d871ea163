/*
 * Adds a Required list of conditional group keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateUserFromConditionalGroupFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> ConditionalGroupIds { get; set; }
}
