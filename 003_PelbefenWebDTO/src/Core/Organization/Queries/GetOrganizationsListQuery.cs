/*
 * List query for organizations with optional document, asset, issue, context, SystemCode and
 * CostCenterId filters; every Guid may be null, while Disabled is false unless set.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationsListQuery : BaseListQuery
  {
    public Guid? AssignedToDocumentId { get; set; }
    public Guid? AssignedToAssetId { get; set; }
    public Guid? AssetRelationContext { get; set; }
    public Guid? AssignedToIssueId { get; set; }
    public Guid? AssignedToIssueContextId { get; set; }

    public Guid? SystemCode { get; set; }

    public Guid? CostCenterId { get; set; }

    public bool Disabled { get; set; }
  }
}
