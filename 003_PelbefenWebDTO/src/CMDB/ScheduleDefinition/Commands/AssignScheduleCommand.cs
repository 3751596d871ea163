/*
 * Assigns a schedule to the items in CIIds, naming it by ScheduleId or nesting a
 * CreateScheduleDefinitionCommand; all three members are nullable.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands
{
	public class AssignScheduleCommand : CreateCommand
	{
		public List<Guid>? CIIds { get; set; }
		public Guid? ScheduleId { get; set; }
		public CreateScheduleDefinitionCommand? ScheduleToCreate { get; set; }
	}
}
