namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// Working hours of a schedule day, from Start to End, as kept in ScheduleDayEF.TimeRanges.
public class ScheduleDayTimeRangeEF
{
	public TimeSpan Start { get; set; }
	public TimeSpan End { get; set; }
}
