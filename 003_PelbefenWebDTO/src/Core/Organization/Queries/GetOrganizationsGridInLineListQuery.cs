/*
 * List query for an organization grid with optional cost center and view definition filters;
 * IncludeDisabled is false unless sent.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationsGridInLineListQuery : BaseListQuery
  {

    public Guid? CostCenterId { get; set; }

    public bool IncludeDisabled { get; set; }

    public Guid? ViewDefinitionId { get; set; }
  }
}
