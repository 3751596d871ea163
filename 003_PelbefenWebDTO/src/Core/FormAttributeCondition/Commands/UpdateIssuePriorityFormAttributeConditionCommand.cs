/*
 * Adds a Required list of issue priority keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateIssuePriorityFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> IssuePriorityIds { get; set; }
}
