/*
 * List query for absence types that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Queries
{
	public class GetPersonAbsenceTypesListQuery : BaseListQuery
	{
	}
}
