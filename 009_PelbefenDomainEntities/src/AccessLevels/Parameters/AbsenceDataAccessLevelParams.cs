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
    /// Empty only when no flag is set and no person id is listed.
    /// </summary>
    public bool IsEmpty()
    {
        return !AnyAbsence && !MyAbsences && !MySubordinateAbsences && (this.AllowedPersonIds is null || !this.AllowedPersonIds.Any());
    }
}
