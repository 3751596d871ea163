/*
 * Deletion request for a schedule definition, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands
{
	public class DeleteScheduleDefinitionCommand : DeleteCommand
	{
	}
}
