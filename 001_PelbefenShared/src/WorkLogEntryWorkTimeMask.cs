namespace Pelbefen.Shared;

/// <summary>
/// Input mask of the work time field of a work log entry.
/// </summary>
public enum WorkLogEntryWorkTimeMask
{
    None = 0,
    Minutes = 1,
}
