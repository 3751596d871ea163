namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// A person assigned to a schedule definition.
public class ScheduleDefinitionAssigneeEF : SoftDeleteEntity
{
	public Guid ScheduleDefinitionEFId { get; set; }

	public ScheduleDefinitionEF ScheduleDefinitionEF { get; set; }

	public Guid PersonId { get; set; }
}
