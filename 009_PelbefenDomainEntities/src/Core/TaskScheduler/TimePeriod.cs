namespace Pelbefen.Domain.Entities.Core.TaskScheduler;

/// <summary>
/// A span of time from Start to End.
/// </summary>
public class TimePeriod
{
    public TimePeriod(DateTime start, DateTime end)
    {
        Start = start;
        End = end;
    }

    public DateTime Start { get; }

    public DateTime End { get; }
}
