namespace Pelbefen.Domain.Entities.Core.Schedule;

/// <summary>
/// Working hours of a schedule day, from Start to End.
/// </summary>
public class ScheduleDayTimeRange
{
    public TimeSpan Start { get; set; }
    public TimeSpan End { get; set; }
}
