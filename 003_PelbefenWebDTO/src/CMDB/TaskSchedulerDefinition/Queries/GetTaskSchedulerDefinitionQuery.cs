/*
 * Fetches one task scheduler definition by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries
{
	public class GetTaskSchedulerDefinitionQuery : BaseQuery
	{
	}
}
