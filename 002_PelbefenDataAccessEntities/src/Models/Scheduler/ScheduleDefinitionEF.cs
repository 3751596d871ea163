using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// Schedule definition for recurring scheduled events.
public class ScheduleDefinitionEF : SoftDeleteEntity
{
	/// Optional UTC end of the validity range.
	public DateTime? ValidityTo { get; set; }

	/// UTC start of the validity range. Null means no lower bound.
	public DateTime? ValidityFrom { get; set; }

	/// Name of the scheduled event.
	[StringLength(50)]
	public String? Name { get; set; }

	/// Optional description of the event.
	public String? Description { get; set; }

	/// The working time of each weekday (ScheduleDefinition's own spelling of Wednesday).
	public ScheduleDayEF Monday { get; set; }
	public ScheduleDayEF Tuesday { get; set; }
	public ScheduleDayEF Wenesday { get; set; }
	public ScheduleDayEF Thursday { get; set; }
	public ScheduleDayEF Friday { get; set; }
	public ScheduleDayEF Saturday { get; set; }
	public ScheduleDayEF Sunday { get; set; }

	/// Human-readable reference URL rendered in notifications.
	[StringLength(50)]
	public String? UiLink { get; set; }

	/// Minutes of local working hours remaining before the deadline at the time the trigger fired.
	public Int64? WorkingHoursRemainingAtTrigger { get; set; }

	/// Timespan representation of working hours remaining at trigger.
	[ExportToMqtt]
	public TimeSpan? WorkingHoursRemainingAtTriggerTimespan { get; set; }

	/// Raw UTC timestamp of the next occurrence.
	public DateTime? NextOccurrenceTriggerTimeUtc { get; set; }

	/// Week-of-month interval for the recurrence pattern.
	public ScheduleWeekOfMonthInterval WeekOfMonthInterval { get; set; } = ScheduleWeekOfMonthInterval.None;

	/// Monthly interval in months for the Monthly pattern.
	public ScheduleMonthInterval MonthInterval { get; set; } = ScheduleMonthInterval.None;

	/// Week of month selector.
	public ScheduleWeekOfMonth WeekOfMonth { get; set; } = ScheduleWeekOfMonth.None;

	/// Trigger condition type.
	public ScheduleTriggerType TriggerType { get; set; } = ScheduleTriggerType.None;

	/// Recurrence pattern for the scheduled event.
	public ScheduleRecurrencePattern RecurrencePattern { get; set; } = ScheduleRecurrencePattern.None;

	/// Daily interval in days when RecurrencePattern is Daily.
	public ScheduleDayInterval DayInterval { get; set; } = ScheduleDayInterval.None;

	/// Runs every day in the schedule's configured time window.
	public Boolean? EveryDay { get; set; }

	/// Monday selector.
	public Boolean? EveryMonday { get; set; }

	/// Tuesday selector.
	public Boolean? EveryTuesday { get; set; }

	/// Wednesday selector.
	public Boolean? EveryWednesday { get; set; }

	/// Thursday selector.
	public Boolean? EveryThursday { get; set; }

	/// Friday selector.
	public Boolean? EveryFriday { get; set; }

	/// Saturday selector.
	public Boolean? EverySaturday { get; set; }

	/// Sunday selector.
	public Boolean? EverySunday { get; set; }

	/// January selector.
	public Boolean? EveryJanuary { get; set; }

	/// February selector.
	public Boolean? EveryFebruary { get; set; }

	/// March selector.
	public Boolean? EveryMarch { get; set; }

	/// April selector.
	public Boolean? EveryApril { get; set; }

	/// May selector.
	public Boolean? EveryMay { get; set; }

	/// June selector.
	public Boolean? EveryJune { get; set; }

	/// July selector.
	public Boolean? EveryJuly { get; set; }

	/// August selector.
	public Boolean? EveryAugust { get; set; }

	/// September selector.
	public Boolean? EverySeptember { get; set; }

	/// October selector.
	public Boolean? EveryOctober { get; set; }

	/// November selector.
	public Boolean? EveryNovember { get; set; }

	/// December selector.
	public Boolean? EveryDecember { get; set; }

	/// Whether recurrence has a termination date.
	public Boolean HasEndDate { get; set; }

	/// Termination date for recurring schedules.
	public DateTime? EndDate { get; set; }

	/// Hour (0–23) of the daily trigger start.
	public Int32 StartHours { get; set; }

	/// Minute (0–59) of the daily trigger start.
	public Int32 StartMinutes { get; set; }

	/// Hour (0–23) of the daily trigger end.
	public Int32 EndHours { get; set; }

	/// Minute (0–59) of the daily trigger end.
	public Int32 EndMinutes { get; set; }

	/// Collection of assignees for this schedule.
	public ICollection<ScheduleDefinitionAssigneeEF> AssignedTo { get; set; } = new HashSet<ScheduleDefinitionAssigneeEF>();

	/// Collection of notification templates specific to this schedule.
	public ICollection<ScheduleDefinitionNotificationTemplateEF> NotificationTemplates { get; set; } = new HashSet<ScheduleDefinitionNotificationTemplateEF>();

	/// Defines notification timing associations for this schedule.
	public ICollection<ScheduleDefinitionNotificationTimingEF> ScheduleDefinitionNotificationTimingEFs { get; set; }

	/// JSON representation of notification timings.
	[ExportToMqtt]
	public ICollection<ScheduleDefinitionNotificationTimingNestedEntry> ScheduleNotificationTimingJson { get; set; }

	/// Dates on which the schedule has no working time.
	[System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(ScheduleExcludedDayEF.ScheduleDefinitionId))]
	public List<ScheduleExcludedDayEF> ExcludedDates { get; set; }
}
