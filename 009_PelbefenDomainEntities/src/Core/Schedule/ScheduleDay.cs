using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core.Schedule;

/// <summary>
/// The working time of one weekday: none, the whole day, or hours. Hours are the time ranges when
/// there are any, otherwise Start to End.
/// </summary>
public class ScheduleDay
{
    public ScheduleDayType DayType { get; set; }
    public TimeSpan? Start { get; set; }
    public TimeSpan? End { get; set; }
    public List<ScheduleDayTimeRange> TimeRanges { get; set; } = new();

    /// <summary>
    /// The time ranges as stored (JSON).
    /// </summary>
    [JsonIgnore]
    public string TimeRangesSerialized => JsonConvert.SerializeObject(TimeRanges ?? new List<ScheduleDayTimeRange>());

    /// <summary>
    /// The working ranges of the day within 00:00 to 24:00.
    /// </summary>
    internal IEnumerable<(TimeSpan Start, TimeSpan End)> GetWorkingRanges()
    {
        switch (DayType)
        {
            case ScheduleDayType.Inactive:
                yield break;
            case ScheduleDayType.WholeDay:
                yield return (TimeSpan.Zero, TimeSpan.FromDays(1));
                yield break;
        }

        if (TimeRanges is { Count: > 0 })
        {
            foreach (ScheduleDayTimeRange range in TimeRanges)
                yield return (Clamp(range.Start), Clamp(range.End));
        }
        else if (Start.HasValue && End.HasValue)
        {
            yield return (Clamp(Start.Value), Clamp(End.Value));
        }
    }

    private static TimeSpan Clamp(TimeSpan value)
    {
        if (value < TimeSpan.Zero)
            return TimeSpan.Zero;
        return value > TimeSpan.FromDays(1) ? TimeSpan.FromDays(1) : value;
    }
}
