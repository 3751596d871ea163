namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to reporter location identifiers.
/// </summary>
public class IssueWithReporterLocationDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to issues of reporter locations connected to the current user organizational units.
    /// </summary>
    public bool MyReporterLocations { get; set; }
    /// <summary>
    /// Allowed reporter location identifiers.
    /// </summary>
    public List<String> AllowedReporterLocations { get; set; } = [];
}
