/*
 * Adds nothing to BaseQuery; its parameters all come from that class.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationType.Queries
{
  public class GetOrganizationTypeQuery : BaseQuery
  {
  }
}
