using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core.Schedule;

public static class ScheduleDefinitionExtensions
{
    /// <summary>
    /// Brings a schedule to the form it is stored in: every weekday is set (a missing one is
    /// inactive), days without hours keep no times, the hours of a day are clamped to 00:00-24:00,
    /// sorted and merged where they overlap (Start/End become the first start and last end), and
    /// excluded dates are whole dates without repeats, in date order.
    /// </summary>
    public static void Normalize(this ScheduleDefinition schedule)
    {
        schedule.Monday = NormalizeDay(schedule.Monday);
        schedule.Tuesday = NormalizeDay(schedule.Tuesday);
        schedule.Wenesday = NormalizeDay(schedule.Wenesday);
        schedule.Thursday = NormalizeDay(schedule.Thursday);
        schedule.Friday = NormalizeDay(schedule.Friday);
        schedule.Saturday = NormalizeDay(schedule.Saturday);
        schedule.Sunday = NormalizeDay(schedule.Sunday);

        var seen = new HashSet<DateTime>();
        var excluded = new List<ScheduleExcludedDay>();
        foreach (var day in (schedule.ExcludedDates ?? new List<ScheduleExcludedDay>()).OrderBy(x => x.Date))
        {
            day.Date = day.Date.Date;
            if (seen.Add(day.Date))
                excluded.Add(day);
        }
        schedule.ExcludedDates = excluded;
    }

    private static ScheduleDay NormalizeDay(ScheduleDay day)
    {
        day ??= new ScheduleDay { DayType = ScheduleDayType.Inactive };

        if (day.DayType is ScheduleDayType.Inactive or ScheduleDayType.WholeDay)
        {
            day.Start = null;
            day.End = null;
            day.TimeRanges = new List<ScheduleDayTimeRange>();
            return day;
        }

        var merged = new List<ScheduleDayTimeRange>();
        foreach (var (start, end) in day.GetWorkingRanges().Where(r => r.End > r.Start).OrderBy(r => r.Start))
        {
            var last = merged.LastOrDefault();
            if (last != null && start <= last.End)
            {
                if (end > last.End)
                    last.End = end;
            }
            else
            {
                merged.Add(new ScheduleDayTimeRange { Start = start, End = end });
            }
        }

        day.TimeRanges = merged;
        day.Start = merged.Count > 0 ? merged[0].Start : null;
        day.End = merged.Count > 0 ? merged[^1].End : null;
        return day;
    }
}
