/*
 * Creation request for a weekly schedule: an optional name and description, one optional
 * ScheduleDayDto for each day from Monday to Sunday, and a list of excluded dates. Every member is
 * nullable, so any day may be left out. This command can also be nested in AssignScheduleCommand
 * as ScheduleToCreate.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands
{
	public class CreateScheduleDefinitionCommand : CreateCommand
	{
		public string? Name { get; set; }
		public string? Description { get; set; }
		public Core.ScheduleDefinition.ScheduleDayDto? Monday { get; set; }
		public Core.ScheduleDefinition.ScheduleDayDto? Tuesday { get; set; }
		public Core.ScheduleDefinition.ScheduleDayDto? Wenesday { get; set; }
		public Core.ScheduleDefinition.ScheduleDayDto? Thursday { get; set; }
		public Core.ScheduleDefinition.ScheduleDayDto? Friday { get; set; }
		public Core.ScheduleDefinition.ScheduleDayDto? Saturday { get; set; }
		public Core.ScheduleDefinition.ScheduleDayDto? Sunday { get; set; }
		public List<DateTime>? ExcludedDates { get; set; }
	}
}
