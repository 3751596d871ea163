namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Report rule set limited to reports authored by the evaluated user.
/// </summary>
public class ReportWithUserDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to reports where the specified user is recorded as report author.
    /// </summary>
    public bool UserAsAuthor { get; set; } = false;
}
