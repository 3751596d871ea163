/*
 * Adds a list of work log type keys; an empty list passes Required.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateIssueWorkLogTypeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> WorkLogTypeIds { get; set; }
}
