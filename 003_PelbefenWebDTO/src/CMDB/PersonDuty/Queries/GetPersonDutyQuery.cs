/*
 * Fetches one person duty by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PersonDuty.Queries
{
	public class GetPersonDutyQuery : BaseQuery
	{
	}
}
