/*
 * List query for organization types with an optional SystemCode filter.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.OrganizationType.Queries
{
  public class GetOrganizationTypesListQuery : BaseListQuery
  {
    public Guid? SystemCode { get; set; }
  }
}
