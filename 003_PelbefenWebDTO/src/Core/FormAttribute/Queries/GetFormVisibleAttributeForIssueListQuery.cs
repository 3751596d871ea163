/*
 * Issue-context list query whose FormId, unlike its asset, document and organization siblings, is
 * not marked Required; it adds a FormDefinitionType, optional issue, category, type and status
 * keys, and attribute values.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries;

public class GetFormVisibleAttributeForIssueListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
    public FormDefinitionType FormDefinitionType { get; set; }
    public Guid? IssueCategoryId { get; set; }
    public Guid? IssueTypeId { get; set; }
    public Guid? IssueStatusId { get; set; }
    public Guid? FormId { get; set; }

    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}
