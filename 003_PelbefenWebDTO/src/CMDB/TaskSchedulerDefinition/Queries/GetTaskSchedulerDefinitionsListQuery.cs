/*
 * List query for task scheduler definitions that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries
{
	public class GetTaskSchedulerDefinitionsListQuery : BaseListQuery
	{
	}
}
