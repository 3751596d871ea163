using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Scheduler;

namespace Pelbefen.Domain.Entities.Core.TaskScheduler;

/// <summary>
/// How a task scheduler definition repeats. DaysOfWeek holds Dates.Recurring.Day flags and
/// OrdinalIndex a Dates.Recurring.Ordinal value.
/// </summary>
public class RecurenceOptions : BaseModel
{
    public RecurenceType? RecurenceType { get; set; }
    public int Interval { get; set; }
    public int DaysOfWeek { get; set; }
    public int OrdinalIndex { get; set; }
    public DaysOfTheMonth DaysOfMonth { get; set; }
    public int MonthIndex { get; set; }

    /// <summary>
    /// Minutes in an interval written as "h:mm" (or plain minutes): "1:30" gives 90, "0:01" gives 1.
    /// Text that does not parse gives null.
    /// </summary>
    public static int? MinutesFromFormat(string? format)
    {
        if (string.IsNullOrWhiteSpace(format))
            return null;

        var parts = format.Trim().Split(':');
        if (parts.Length == 1)
            return int.TryParse(parts[0], out var onlyMinutes) && onlyMinutes >= 0 ? onlyMinutes : null;

        if (parts.Length == 2
            && int.TryParse(parts[0], out var hours) && hours >= 0
            && int.TryParse(parts[1], out var minutes) && minutes >= 0 && minutes < 60)
            return hours * 60 + minutes;

        return null;
    }

    /// <summary>
    /// The "h:mm" text of a number of minutes, the reverse of MinutesFromFormat: 90 gives "1:30".
    /// </summary>
    public static string FormatMinutes(int minutes)
    {
        return $"{minutes / 60}:{minutes % 60:00}";
    }
}
