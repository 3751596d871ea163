/*
 * List query for person absences that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries
{
	public class GetPersonAbsencesListQuery : BaseListQuery
	{
	}
}
