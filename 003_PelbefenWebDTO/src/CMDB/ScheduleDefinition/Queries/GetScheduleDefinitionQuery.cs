/*
 * Fetches one schedule definition by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries
{
	public class GetScheduleDefinitionQuery : BaseQuery
	{
	}
}
