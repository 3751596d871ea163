/*
 * Update request for a schedule definition, keyed by the Id inherited from UpdateCommand. It
 * carries the same nullable name, description, per-weekday ScheduleDayDto entries and excluded
 * dates as the create command, so any of them may be omitted.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands
{
	public class UpdateScheduleDefinitionCommand : UpdateCommand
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
