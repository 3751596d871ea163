// Stands in for Dates.Recurring.Type.Monthly of the Dates.Recurring package: in every X-th month
// counted from the month of Starting, either on given days of the month (a day a month lacks is
// skipped; the last day is asked for separately) or on a weekday in an ordinal week, at the time
// of day of Starting.
namespace Dates.Recurring.Type;

public class Monthly : RecurrenceType
{
    private readonly int[] daysOfMonth;
    private readonly bool lastDayOfMonth;
    private readonly Ordinal? ordinal;
    private readonly Day weekDays;

    /// <summary>
    /// On the given days of the month (1 to 31), and on the last day when lastDayOfMonth is set.
    /// </summary>
    public Monthly(int x, DateTime starting, IEnumerable<int> daysOfMonth, bool lastDayOfMonth = false, DateTime? ending = null) : base(x, starting, ending)
    {
        this.daysOfMonth = daysOfMonth?.Where(d => d >= 1 && d <= 31).Distinct().OrderBy(d => d).ToArray() ?? [];
        this.lastDayOfMonth = lastDayOfMonth;
    }

    /// <summary>
    /// On the given weekdays of the ordinal week of the month, for example the first Monday.
    /// </summary>
    public Monthly(int x, DateTime starting, Ordinal ordinal, Day weekDays, DateTime? ending = null) : base(x, starting, ending)
    {
        daysOfMonth = [];
        this.ordinal = ordinal;
        this.weekDays = weekDays;
    }

    public override DateTime? Next(DateTime after)
    {
        DateTime from = after < Starting ? Starting.AddTicks(-1) : after;
        DateTime month = new DateTime(from.Year, from.Month, 1);
        // Twelve periods of X months are more than enough to meet any day that exists.
        for (int i = 0; i <= 12 * X + 12; i++, month = month.AddMonths(1))
        {
            if (!IsActiveMonth(month))
                continue;
            foreach (DateTime candidate in OccurrencesIn(month))
            {
                if (candidate <= from)
                    continue;
                if (Ending.HasValue && candidate > Ending.Value)
                    return null;
                return candidate;
            }
        }
        return null;
    }

    public override DateTime? Previous(DateTime before)
    {
        if (before <= Starting)
            return null;

        DateTime last = Ending.HasValue && Ending.Value < before ? Ending.Value.AddTicks(1) : before;
        DateTime month = new DateTime(last.Year, last.Month, 1);
        for (int i = 0; i <= 12 * X + 12; i++, month = month.AddMonths(-1))
        {
            if (month < new DateTime(Starting.Year, Starting.Month, 1))
                return null;
            if (!IsActiveMonth(month))
                continue;
            foreach (DateTime candidate in OccurrencesIn(month).Reverse())
            {
                if (candidate >= last)
                    continue;
                if (candidate < Starting)
                    return null;
                return candidate;
            }
        }
        return null;
    }

    private bool IsActiveMonth(DateTime month)
    {
        int months = (month.Year - Starting.Year) * 12 + month.Month - Starting.Month;
        return months >= 0 && months % X == 0;
    }

    private IEnumerable<DateTime> OccurrencesIn(DateTime month)
    {
        int length = DateTime.DaysInMonth(month.Year, month.Month);
        var days = new SortedSet<int>();

        if (ordinal.HasValue)
        {
            foreach (DayOfWeek dayOfWeek in Enum.GetValues<DayOfWeek>())
            {
                if ((weekDays & Weekly.ToDay(dayOfWeek)) == 0)
                    continue;
                var matching = Enumerable.Range(1, length).Where(d => month.AddDays(d - 1).DayOfWeek == dayOfWeek).ToList();
                int index = ordinal.Value == Ordinal.Last ? matching.Count - 1 : (int)ordinal.Value - 1;
                if (index >= 0 && index < matching.Count)
                    days.Add(matching[index]);
            }
        }
        else
        {
            foreach (int day in daysOfMonth.Where(d => d <= length))
                days.Add(day);
            if (lastDayOfMonth)
                days.Add(length);
        }

        return days.Select(d => month.AddDays(d - 1) + Starting.TimeOfDay);
    }
}
