/*
 * List query for schedule definitions with an optional CIIds list.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries
{
	public class GetScheduleDefinitionsListQuery : BaseListQuery
	{
		public List<Guid>? CIIds { get; set; }
	}
}
