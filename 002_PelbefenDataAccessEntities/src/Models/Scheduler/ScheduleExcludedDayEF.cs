namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// A date on which a schedule has no working time (a holiday), a row of its schedule definition.
public class ScheduleExcludedDayEF
{
	public Guid Id { get; set; }
	public Guid DralaDexId { get; set; }
	public Guid ScheduleDefinitionId { get; set; }
	public DateTime Date { get; set; }
}
