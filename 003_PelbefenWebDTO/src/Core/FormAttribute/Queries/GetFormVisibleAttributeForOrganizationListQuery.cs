/*
 * Organization-context list query: a form key that validation rejects when null, an optional
 * organization type key and attribute values for manipulation.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries;

public class GetFormVisibleAttributeForOrganizationListQuery : BaseListQuery
{
    [Required]
    public Guid? FormId { get; set; }

    public Guid? OrganizationTypeId { get; set; }

    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}
