// Stands in for Dates.Recurring.Type.Weekly of the Dates.Recurring package: on the given days of
// every X-th week (weeks start on Monday, counted from the week of Starting), at the time of day
// of Starting.
namespace Dates.Recurring.Type;

public class Weekly : RecurrenceType
{
    public Weekly(int x, DateTime starting, Day days, DateTime? ending = null) : base(x, starting, ending)
    {
        Days = days;
    }

    public Day Days { get; }

    public override DateTime? Next(DateTime after)
    {
        if (Days == 0)
            return null;

        DateTime day = (after < Starting ? Starting : after).Date;
        // Every X weeks one whole week is scanned, so 7 * X + 7 days always reach an occurrence.
        for (int i = 0; i <= 7 * X + 7; i++, day = day.AddDays(1))
        {
            DateTime candidate = day + Starting.TimeOfDay;
            if (candidate <= after || candidate < Starting)
                continue;
            if (Ending.HasValue && candidate > Ending.Value)
                return null;
            if (Matches(candidate))
                return candidate;
        }
        return null;
    }

    public override DateTime? Previous(DateTime before)
    {
        if (Days == 0 || before <= Starting)
            return null;

        DateTime last = Ending.HasValue && Ending.Value < before ? Ending.Value.AddTicks(1) : before;
        DateTime day = last.Date;
        for (int i = 0; i <= 7 * X + 7; i++, day = day.AddDays(-1))
        {
            DateTime candidate = day + Starting.TimeOfDay;
            if (candidate >= last)
                continue;
            if (candidate < Starting)
                return null;
            if (Matches(candidate))
                return candidate;
        }
        return null;
    }

    private bool Matches(DateTime candidate)
    {
        if ((Days & ToDay(candidate.DayOfWeek)) == 0)
            return false;

        long weeks = (WeekStart(candidate) - WeekStart(Starting)).Days / 7;
        return weeks % X == 0;
    }

    private static DateTime WeekStart(DateTime value)
    {
        int offset = ((int)value.DayOfWeek + 6) % 7;
        return value.Date.AddDays(-offset);
    }

    internal static Day ToDay(DayOfWeek dayOfWeek)
    {
        return dayOfWeek switch
        {
            DayOfWeek.Monday => Day.Monday,
            DayOfWeek.Tuesday => Day.Tuesday,
            DayOfWeek.Wednesday => Day.Wednesday,
            DayOfWeek.Thursday => Day.Thursday,
            DayOfWeek.Friday => Day.Friday,
            DayOfWeek.Saturday => Day.Saturday,
            _ => Day.Sunday
        };
    }
}
