using Dates.Recurring;
using Dates.Recurring.Type;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Scheduler;

namespace Pelbefen.Domain.Entities.Core.TaskScheduler;

/// <summary>
/// When a scheduled job runs: once at StartDate plus EventTime, or repeatedly from then on as the
/// recurrence options say, until ExpirationDate.
/// </summary>
public class TaskSchedulerDefinition : BaseModel
{
    private const Day Workdays = Day.Monday | Day.Tuesday | Day.Wednesday | Day.Thursday | Day.Friday;

    public string Name { get; set; }
    public string Description { get; set; }
    public bool IsEnabled { get; set; }
    public DateTime? StartDate { get; set; }
    public TimeSpan EventTime { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public bool IsRecursive { get; set; }
    public RecurenceOptions RecurenceOptions { get; set; }

    /// <summary>
    /// The times the definition fires within the period, both ends included, in order. The
    /// sequence is computed lazily, so taking the first one is cheap.
    /// </summary>
    public IEnumerable<Occurrence> GetOccurences(TimePeriod period)
    {
        if (StartDate is null || period.End < period.Start)
            yield break;

        DateTime starting = StartDate.Value.Date + EventTime;

        RecurrenceType? recurrence = IsRecursive ? CreateRecurrence(starting) : null;
        if (recurrence is null)
        {
            if (starting >= period.Start && starting <= period.End && (ExpirationDate is null || starting <= ExpirationDate.Value))
                yield return new Occurrence(starting);
            yield break;
        }

        DateTime? next = period.Start == DateTime.MinValue ? recurrence.Next(period.Start) : recurrence.Next(period.Start.AddTicks(-1));
        while (next.HasValue && next.Value <= period.End)
        {
            yield return new Occurrence(next.Value);
            next = recurrence.Next(next.Value);
        }
    }

    private RecurrenceType? CreateRecurrence(DateTime starting)
    {
        if (RecurenceOptions?.RecurenceType is not RecurenceType type)
            return null;

        int interval = Math.Max(1, RecurenceOptions.Interval);
        DateTime? ending = ExpirationDate;

        return type switch
        {
            RecurenceType.Daily => new Daily(interval, starting, ending),
            RecurenceType.Workdays => new Weekly(1, starting, Workdays, ending),
            RecurenceType.Weekly => new Weekly(interval, starting, (Day)RecurenceOptions.DaysOfWeek, ending),
            RecurenceType.MonthlyAtDays => new Monthly(interval, starting, DaysOfMonth(RecurenceOptions.DaysOfMonth), RecurenceOptions.DaysOfMonth.HasFlag(DaysOfTheMonth.DayLast), ending),
            RecurenceType.MonthlyAtOrdinal => new Monthly(interval, starting, (Ordinal)RecurenceOptions.OrdinalIndex, (Day)RecurenceOptions.DaysOfWeek, ending),
            RecurenceType.Minutely => new MinutelyRecurrenceType(interval, starting, ending),
            _ => null
        };
    }

    /// <summary>
    /// Day numbers 1 to 31 set in the mask; bit n stands for day n + 1.
    /// </summary>
    private static IEnumerable<int> DaysOfMonth(DaysOfTheMonth mask)
    {
        for (int day = 1; day <= 31; day++)
        {
            if (((long)mask & (1L << (day - 1))) != 0)
                yield return day;
        }
    }
}
