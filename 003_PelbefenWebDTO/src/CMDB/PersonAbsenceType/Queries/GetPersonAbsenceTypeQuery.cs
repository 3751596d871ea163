/*
 * Fetches one absence type by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Queries
{
	public class GetPersonAbsenceTypeQuery : BaseQuery
	{
	}
}
