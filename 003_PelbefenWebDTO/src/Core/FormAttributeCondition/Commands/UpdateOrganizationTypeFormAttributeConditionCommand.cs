/*
 * Adds a Required list of organization type keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateOrganizationTypeFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> OrganizationTypeIds { get; set; }
}
