/*
 * Fetches one role by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Role.Queries
{
	public class GetRoleQuery : BaseQuery
	{
	}
}
