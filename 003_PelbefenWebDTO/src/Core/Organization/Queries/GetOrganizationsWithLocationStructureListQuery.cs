/*
 * Adds no members; all its parameters come from BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationsWithLocationStructureListQuery : BaseListQuery
  {
  }
}
