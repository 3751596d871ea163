/*
 * List query with two optional Guid filters, SystemCode and CostCenterId, either of which may be
 * null.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationsListInLineListQuery : BaseListQuery
  {
    public Guid? SystemCode { get; set; }

    public Guid? CostCenterId { get; set; }
  }
}
