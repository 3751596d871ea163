namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

/// <summary>
/// User access level for absence type dictionary entries.
/// </summary>
public class AbsenceTypeDataAccessLevel : BasicDataAccessLevel
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AbsenceTypeDataAccessLevel"/> class.
    /// </summary>
    public AbsenceTypeDataAccessLevel() : base(Guid.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AbsenceTypeDataAccessLevel"/> class.
    /// </summary>
    /// <param name="userId">The identifier of the target user whose access is evaluated.</param>
    public AbsenceTypeDataAccessLevel(Guid userId) : base(userId)
    {
    }

    /// <summary>
    /// Returns data access level types implemented by absence type data access levels.
    /// </summary>
    /// <returns>A list of supported absence-type data access level types.</returns>
    public static List<Pelbefen.Shared.DataAccessLevelType> GetAccessLevelTypes() => new()
        {
            Shared.DataAccessLevelType.AbsenceTypeDataAccessLevel
        };


}
