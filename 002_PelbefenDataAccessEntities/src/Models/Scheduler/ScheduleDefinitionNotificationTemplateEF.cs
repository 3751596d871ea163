namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// A notification template sent for occurrences of a schedule definition.
public class ScheduleDefinitionNotificationTemplateEF : SoftDeleteEntity
{
	public Guid ScheduleDefinitionEFId { get; set; }

	public ScheduleDefinitionEF ScheduleDefinitionEF { get; set; }

	public Guid NotificationTemplateId { get; set; }
}
