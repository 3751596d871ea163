namespace Pelbefen.Shared.DataFilters;

/// <summary>
/// Comparison of an SLA filter: remaining time (or share of it) below or above the value.
/// </summary>
public enum IssueSlaFilterSign
{
    LessThen = 0,
    GreaterThen = 1,

    // Names the percentage condition uses for the same comparisons.
    LessThanValue = LessThen,
    AboveValue = GreaterThen,
}
