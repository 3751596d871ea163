/*
 * Adds nothing to BaseQuery; all its parameters come from that base class.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationQuery : BaseQuery
  {
  }
}
