/*
 * List query for roles that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Role.Queries
{
	public class GetRolesListQuery : BaseListQuery
	{
	}
}
