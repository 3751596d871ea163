using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// One notification timing kept inside its schedule definition's row rather than in a table of its own.
[Owned]
public class ScheduleDefinitionNotificationTimingNestedEntry
{
	/// Minutes before the occurrence at which the notification goes out.
	public Int32 MinutesBefore { get; set; }
}
