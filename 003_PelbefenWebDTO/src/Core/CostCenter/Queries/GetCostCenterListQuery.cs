/*
 * Cost center list query with four optional filters: document, issue, issue context and
 * organization ids.
 */
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.DTO.Core.CostCenter.Queries;

public class GetCostCenterListQuery : BaseListQuery
{
    public Guid? DocumentId { get; set; }
    public Guid? AssignedToIssueId { get; set; }
    public Guid? AssignedToIssueContextId { get; set; }
    public Guid? OrganizationId { get; set; }
}
