/*
 * Fetches one person absence by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries
{
	public class GetPersonAbsenceQuery : BaseQuery
	{
	}
}
