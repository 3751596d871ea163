/*
 * Adds a Required list of issue category keys to the base condition fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateIssueCategoryFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> IssueCategoryIds { get; set; }
}
