namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Absence visibility switches plus an explicit list of allowed person ids.
/// </summary>
public class AbsenceDataAccessLevelParams : DataAccessLevelParameters
{
    public bool AnyAbsence { get; set; }

    public bool MyAbsences { get; set; }

    public bool MySubordinateAbsences { get; set; }

    public List<Guid> AllowedPersonIds { get; set; } = new();

    /// <summary>
    /// Only the three flags are checked, so a rule with listed person ids but no flags still counts
    /// as empty.
    /// </summary>
    public bool IsEmpty()
    {
        return !AnyAbsence && !MyAbsences && !MySubordinateAbsences;
    }
}
