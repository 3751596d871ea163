namespace Pelbefen.Domain.Entities.AccessLevels.Levels;
/// <summary>
/// User access level for absence entries.
/// </summary>
public class AbsenceDataAccessLevel : DataAccessLevel
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AbsenceDataAccessLevel"/> class.
    /// </summary>
    /// <param name="userId">The identifier of the target user whose access is evaluated.</param>
    public AbsenceDataAccessLevel(Guid userId): base(userId)
    {
    }

    /// <summary>
    /// Gets or sets absence access rule parameters.
    /// </summary>
    public Parameters.AbsenceDataAccessLevelParams? AbsenceAccessLevel { get; set; }

    /// <summary>
    /// Returns data access level types implemented by absence data access levels.
    /// </summary>
    /// <returns>A list of supported absence data access level types.</returns>
    public static List<Pelbefen.Shared.DataAccessLevelType> GetAccessLevelTypes() => new()
        {
            Shared.DataAccessLevelType.AbsenceDataAccessLevel,
        };

    /// <summary>
    /// Determines whether this access level is effectively empty after checking absence rules.
    /// </summary>
    /// <returns><see langword="true"/> when absence access rules are missing or empty; otherwise, <see langword="false"/>.</returns>
    public override bool IsEmpty()
    {
        // A null parameter set is treated as empty. The result is false only when the parameters
        // exist and report that they are not empty.
        return this.AbsenceAccessLevel?.IsEmpty() != false;
    }
}
