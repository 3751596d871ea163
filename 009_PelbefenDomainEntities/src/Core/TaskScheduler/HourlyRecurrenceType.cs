using Dates.Recurring.Type;

namespace Pelbefen.Domain.Entities.Core.TaskScheduler;

internal class HourlyRecurrenceType : RecurrenceType
{
    public HourlyRecurrenceType(
        int x,
        DateTime starting,
        DateTime? ending = null
    ) : base(x, starting, ending)
    {
    }

    /// <inheritdoc/>
    public override DateTime? Next(DateTime after)
    {
        // The count starts from the whole hours elapsed, truncated toward zero. It then steps
        // forward to the first multiple of X that is strictly after the given time. For example,
        // with X=3, a start of 00:00 and after=04:30, it gives k=4, then 6, so the result is
        // 06:00.
        long k = (long)(after - Starting).TotalHours;

        while (k % X != 0 || k < 0 || Starting.AddHours(k) <= after)
        {
            k += 1;
        }

        DateTime value = Starting.AddHours(k);

        return (!Ending.HasValue || value <= Ending.Value) ? value : null;
    }

    /// <inheritdoc/>
    public override DateTime? Previous(DateTime before)
    {
        // The count starts from the whole hours elapsed and steps back to the last multiple of X
        // that is strictly before the given time. Nothing precedes Starting itself.
        if (before <= Starting)
        {
            return null;
        }

        long k = (long)(before - Starting).TotalHours;

        while (k > 0 && (k % X != 0 || Starting.AddHours(k) >= before))
        {
            k -= 1;
        }

        return Starting.AddHours(k);
    }
}
