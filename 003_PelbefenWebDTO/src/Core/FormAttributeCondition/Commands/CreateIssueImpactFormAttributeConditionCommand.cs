/*
 * Adds a Required list of issue impact keys to the base condition fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateIssueImpactFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> IssueImpactIds { get; set; }
}
