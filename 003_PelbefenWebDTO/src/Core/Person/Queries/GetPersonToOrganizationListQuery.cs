/*
 * List query over one OrganizationId, with an IsRelated flag that is false unless sent.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonToOrganizationListQuery : BaseListQuery
  {
    public Guid OrganizationId { get; set; }
    public bool IsRelated { get; set; }
  }
}
