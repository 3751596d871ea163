/*
 * Adds a Required list of organization keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateIssueReporterOrganizationFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> OrganizationIds { get; set; }
}
