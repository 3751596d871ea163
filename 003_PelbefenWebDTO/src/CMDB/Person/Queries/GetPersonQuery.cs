/*
 * Fetches one person by the Id inherited from BaseQuery and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Person.Queries
{
	public class GetPersonQuery : BaseQuery
	{
	}
}
