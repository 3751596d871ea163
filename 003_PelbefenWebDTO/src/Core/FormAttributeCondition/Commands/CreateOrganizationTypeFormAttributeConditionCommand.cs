/*
 * Adds a Required list of organization type keys to the base condition fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateOrganizationTypeFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> OrganizationTypeIds { get; set; }
}
