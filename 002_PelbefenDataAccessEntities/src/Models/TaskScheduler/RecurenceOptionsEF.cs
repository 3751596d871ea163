using Pelbefen.Shared.Scheduler;

namespace Pelbefen.DataAccess.Entities.Models.TaskScheduler;

/// How a task scheduler definition repeats, as stored in its own row that the definition refers to; DaysOfMonth holds the day-of-month flags as uint.
public class RecurenceOptionsEF
{
	public Guid Id { get; set; }
	public Guid DralaDexId { get; set; }
	public RecurenceType? RecurenceType { get; set; }
	public int Interval { get; set; }
	public int DaysOfWeek { get; set; }
	public int OrdinalIndex { get; set; }
	public uint DaysOfMonth { get; set; }
	public int MonthIndex { get; set; }
}
