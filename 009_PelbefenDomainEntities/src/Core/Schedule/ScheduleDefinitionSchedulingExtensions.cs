namespace Pelbefen.Domain.Entities.Core.Schedule;

public static class ScheduleDefinitionSchedulingExtensions
{
    // A schedule without any working time never reaches its end; the search stops after this many days.
    private const int MaxDaysSearched = 3660;

    /// <summary>
    /// The moment at which the given working time, counted from start by the same rules as
    /// GetTimeInSchedule (working ranges per weekday, overlaps counted once, excluded dates and
    /// days without settings count nothing), has passed. DateTime.MaxValue when the schedule
    /// gives no such moment.
    /// </summary>
    public static DateTime GetScheduledEnd(this ScheduleDefinition schedule, DateTime start, TimeSpan workingDuration)
    {
        if (workingDuration <= TimeSpan.Zero)
            return start;

        var excluded = (schedule.ExcludedDates ?? new List<ScheduleExcludedDay>()).Select(x => x.Date.Date).ToHashSet();
        TimeSpan remaining = workingDuration;

        for (DateTime day = start.Date; day < start.Date.AddDays(MaxDaysSearched); day = day.AddDays(1))
        {
            if (excluded.Contains(day))
                continue;

            ScheduleDay scheduleDay = GetDay(schedule, day.DayOfWeek);
            if (scheduleDay is null)
                continue;

            var ranges = scheduleDay.GetWorkingRanges()
                .Select(r => (Start: Max(day + r.Start, start), End: day + r.End))
                .Where(r => r.End > r.Start)
                .OrderBy(r => r.Start)
                .ToList();

            DateTime covered = DateTime.MinValue;
            foreach (var (rangeStart, rangeEnd) in ranges)
            {
                DateTime from = Max(rangeStart, covered);
                if (rangeEnd <= from)
                    continue;

                TimeSpan length = rangeEnd - from;
                if (length >= remaining)
                    return from + remaining;

                remaining -= length;
                covered = rangeEnd;
            }
        }

        return DateTime.MaxValue;
    }

    private static ScheduleDay GetDay(ScheduleDefinition schedule, DayOfWeek dayOfWeek)
    {
        return dayOfWeek switch
        {
            DayOfWeek.Monday => schedule.Monday,
            DayOfWeek.Tuesday => schedule.Tuesday,
            DayOfWeek.Wednesday => schedule.Wenesday,
            DayOfWeek.Thursday => schedule.Thursday,
            DayOfWeek.Friday => schedule.Friday,
            DayOfWeek.Saturday => schedule.Saturday,
            _ => schedule.Sunday
        };
    }

    private static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;
}
