/*
 * BaseQuery with one optional SystemCode Guid that may be left null.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationTypeIdQuery : BaseQuery
  {
    public Guid? SystemCode { get; set; }
  }
}
