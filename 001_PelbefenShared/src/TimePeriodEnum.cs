namespace Pelbefen.Shared;

/// <summary>
/// Period that mobile device data transfer is summed over.
/// </summary>
public enum TimePeriodEnum
{
    Today = 0,
    LastWeek = 1,
    LastMonth = 2,
    All = 3,

    // Other names callers use for the same values.
    PreviousWeek = LastWeek,
}
