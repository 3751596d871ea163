namespace Pelbefen.Shared;

/// <summary>
/// System code of a person absence type.
/// </summary>
public enum PersonAbsenceTypeCode
{
    Leave = 0,
    SickLeave = 1,
    BusinessTrip = 2,
    Other = 3,

    // Other names callers use for the same values.
    innyPowod = Other,
}
