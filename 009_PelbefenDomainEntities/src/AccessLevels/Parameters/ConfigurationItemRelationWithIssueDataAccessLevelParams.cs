namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Relations created or disabled by issues the user authored or reported.
/// </summary>
public class ConfigurationItemRelationWithIssueDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserAsAuthor { get; set; }

    public bool UserAsReporter { get; set; }
}
