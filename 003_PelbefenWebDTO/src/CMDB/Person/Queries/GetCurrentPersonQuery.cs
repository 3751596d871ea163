/*
 * Looks up by LoginId; this constructor leaves the inherited Id at Guid.Empty.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Person.Queries
{
	public class GetCurrentPersonQuery : BaseQuery
	{
		public Guid LoginId { get; set; }

		public GetCurrentPersonQuery(Guid loginId)
		{
			LoginId = loginId;
		}
	}
}
