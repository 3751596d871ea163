/*
 * Defines a weekly working schedule with excluded dates and measures how much of a time period
 * falls inside it. GetTimeInSchedule walks the period day by day and skips excluded dates and days
 * whose ScheduleDay is null. For each remaining day it clips the working ranges to the period and
 * sums them without counting overlaps. GetDay maps a weekday to its property.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;

namespace Pelbefen.Domain.Entities.Core.Schedule;

/// <summary>
/// Working hours per weekday plus excluded dates, used to count SLA time in working time only.
/// </summary>
public class ScheduleDefinition : BaseModel
{
    public string Name { get; set; }
    public string Description { get; set; }

    public ScheduleDay Monday { get; set; }
    public ScheduleDay Tuesday { get; set; }
    public ScheduleDay Wenesday { get; set; }
    public ScheduleDay Thursday { get; set; }
    public ScheduleDay Friday { get; set; }
    public ScheduleDay Saturday { get; set; }
    public ScheduleDay Sunday { get; set; }

    public List<ScheduleExcludedDay> ExcludedDates { get; set; } = new();

    /// <summary>
    /// The working time that lies within the period. Overlapping ranges of a day count once; an
    /// excluded date or a day without settings counts nothing.
    /// </summary>
    public TimeSpan GetTimeInSchedule(TimePeriod period)
    {
        if (period.End <= period.Start)
            return TimeSpan.Zero;

        var excluded = (ExcludedDates ?? new List<ScheduleExcludedDay>()).Select(x => x.Date.Date).ToHashSet();
        TimeSpan total = TimeSpan.Zero;

        // Starting at midnight of the start date lets a period that begins mid-day still see that
        // day's ranges; the loop stops once a day begins at or after the end.
        for (DateTime day = period.Start.Date; day < period.End; day = day.AddDays(1))
        {
            if (excluded.Contains(day))
                continue;

            ScheduleDay scheduleDay = GetDay(day.DayOfWeek);
            if (scheduleDay is null)
                continue;

            // Each range is an offset from midnight added to the day, then clipped to the period.
            // Empty clips are dropped and the rest are sorted by start for the sweep below.
            var ranges = scheduleDay.GetWorkingRanges()
                .Select(r => (Start: Max(day + r.Start, period.Start), End: Min(day + r.End, period.End)))
                .Where(r => r.End > r.Start)
                .OrderBy(r => r.Start)
                .ToList();

            // This is the end of the sweep so far; each range counts only past it, so overlaps
            // count once. Example: ranges 08:00-12:00 and 10:00-14:00 with a period 09:00-13:00
            // clip to 09:00-12:00 and 10:00-13:00. The first adds 3 h and moves covered to 12:00,
            // the second counts from 12:00 and adds 1 h, so the total is 4 h.
            DateTime covered = DateTime.MinValue;
            foreach (var (start, end) in ranges)
            {
                DateTime from = Max(start, covered);
                if (end > from)
                {
                    total += end - from;
                    covered = end;
                }
            }
        }

        return total;
    }

    private ScheduleDay GetDay(DayOfWeek dayOfWeek)
    {
        return dayOfWeek switch
        {
            DayOfWeek.Monday => Monday,
            DayOfWeek.Tuesday => Tuesday,
            DayOfWeek.Wednesday => Wenesday,
            DayOfWeek.Thursday => Thursday,
            DayOfWeek.Friday => Friday,
            DayOfWeek.Saturday => Saturday,
            _ => Sunday
        };
    }

    private static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;

    private static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;
}
