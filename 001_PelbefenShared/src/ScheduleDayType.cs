namespace Pelbefen.Shared;

/// <summary>
/// Kind of day in a schedule: inactive (off), whole day, custom hours, or a regular working day.
/// </summary>
public enum ScheduleDayType
{
    Inactive = 0,
    WholeDay = 1,
    Custom = 2,
    RegularDay = 3,

    // Other names callers use for the same values.
    OffDay = Inactive,
    NonWorking = Inactive,
    FullDay = WholeDay,
    AllDay = WholeDay,
    Period = Custom,
    HoursRange = Custom,
}
