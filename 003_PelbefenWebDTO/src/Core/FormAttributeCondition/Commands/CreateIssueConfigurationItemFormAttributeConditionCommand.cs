/*
 * Adds a Required list of configuration item keys to the base condition fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateIssueConfigurationItemFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> ConfigurationItemIds { get; set; }
}
