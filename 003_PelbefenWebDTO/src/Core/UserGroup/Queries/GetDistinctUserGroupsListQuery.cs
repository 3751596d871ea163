/*
 * List query that adds nothing to BaseListQuery; the type alone tells it apart.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserGroup.Queries
{
	public class GetDistinctUserGroupsListQuery : BaseListQuery
	{
	}
}
