using Dates.Recurring.Type;

namespace Pelbefen.Domain.Entities.Core.TaskScheduler;

internal class MinutelyRecurrenceType : RecurrenceType
{
    public MinutelyRecurrenceType(
        int x,
        DateTime starting,
        DateTime? ending = null
    ) : base(x, starting, ending)
    {
    }

    /// <inheritdoc/>
    public override DateTime? Next(DateTime after)
    {
        // This works like the hourly version but in minutes. For example, with X=15, a start of
        // 10:00 and after=10:20, it gives k=20, then 30, so the result is 10:30. A time before
        // Starting gives the first occurrence at Starting.
        long k = (long)(after - Starting).TotalMinutes;

        while (k % X != 0 || k < 0 || Starting.AddMinutes(k) <= after)
        {
            k += 1;
        }

        DateTime value = Starting.AddMinutes(k);

        return (!Ending.HasValue || value <= Ending.Value) ? value : null;
    }

    /// <inheritdoc/>
    public override DateTime? Previous(DateTime before)
    {
        // This works like Next but backwards. It gives the last occurrence on the X-minute grid
        // from Starting that is strictly before the given time and not after Ending, or null
        // when there is none.
        long k = (long)(before - Starting).TotalMinutes;

        while (k >= 0 && (k % X != 0 || Starting.AddMinutes(k) >= before
            || (Ending.HasValue && Starting.AddMinutes(k) > Ending.Value)))
        {
            k -= 1;
        }

        return k >= 0 ? Starting.AddMinutes(k) : null;
    }
}
