namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// When, relative to an occurrence of a schedule definition, a notification is sent.
public class ScheduleDefinitionNotificationTimingEF : SoftDeleteEntity
{
	public Guid ScheduleDefinitionEFId { get; set; }

	public ScheduleDefinitionEF ScheduleDefinitionEF { get; set; }

	/// Minutes before the occurrence at which the notification goes out.
	public Int32 MinutesBefore { get; set; }
}
