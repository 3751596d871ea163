// Stands in for Dates.Recurring.Type.RecurrenceType of the Dates.Recurring package: the base of
// every rule, repeating every X units from Starting (which also gives the time of day) until the
// optional Ending.
namespace Dates.Recurring.Type;

public abstract class RecurrenceType : IRecurring
{
    protected RecurrenceType(int x, DateTime starting, DateTime? ending = null)
    {
        if (x < 1)
            throw new ArgumentOutOfRangeException(nameof(x), "The interval must be at least 1.");

        X = x;
        Starting = starting;
        Ending = ending;
    }

    public int X { get; }

    public DateTime Starting { get; }

    public DateTime? Ending { get; }

    /// <summary>
    /// The first occurrence strictly after the given time, or null when none is left.
    /// </summary>
    public abstract DateTime? Next(DateTime after);

    /// <summary>
    /// The last occurrence strictly before the given time, or null when none is earlier.
    /// </summary>
    public abstract DateTime? Previous(DateTime before);

    /// <summary>
    /// Keeps a candidate only when it lies within Starting and Ending.
    /// </summary>
    protected DateTime? WithinRange(DateTime candidate)
    {
        if (candidate < Starting)
            return null;
        if (Ending.HasValue && candidate > Ending.Value)
            return null;
        return candidate;
    }
}
