/*
 * Adds a Required list of issue category keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateIssueCategoryFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> IssueCategoryIds { get; set; }
}
