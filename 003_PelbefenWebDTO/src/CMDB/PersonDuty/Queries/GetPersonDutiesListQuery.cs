/*
 * List query for person duties that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PersonDuty.Queries
{
	public class GetPersonDutiesListQuery : BaseListQuery
	{
	}
}
