/*
 * Adds a Required list of configuration item keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateIssueConfigurationItemFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> ConfigurationItemIds { get; set; }
}
