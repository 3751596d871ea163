/*
 * Deletion request for a task scheduler definition, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands
{
	public class DeleteTaskSchedulerDefinitionCommand : DeleteCommand
	{
	}
}
