/*
 * Adds a Required list of issue priority keys to the base condition fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateIssuePriorityFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> IssuePriorityIds { get; set; }
}
