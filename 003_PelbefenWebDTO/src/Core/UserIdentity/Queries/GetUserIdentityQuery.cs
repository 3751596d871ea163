/*
 * Single-identity query that adds nothing to BaseQuery; the type alone tells it apart.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserIdentity.Queries
{
	public class GetUserIdentityQuery : BaseQuery
	{
	}
}
