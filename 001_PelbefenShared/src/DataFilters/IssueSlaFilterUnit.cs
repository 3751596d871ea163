namespace Pelbefen.Shared.DataFilters;

/// <summary>
/// Unit of an SLA filter value: minutes of remaining time or percent of the SLA time.
/// </summary>
public enum IssueSlaFilterUnit
{
    Minutes = 0,
    Percent = 1,
}
