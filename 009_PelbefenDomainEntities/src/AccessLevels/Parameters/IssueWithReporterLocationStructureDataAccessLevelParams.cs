namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to Knowledge Base issues by reporter location structure.
/// </summary>
public class IssueWithReporterLocationStructureDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to issues of reporter locations connected to location structures linked with my organizational units.
    /// </summary>
    public bool MyLocationStructures { get; set; }
    /// <summary>
    /// Allowed location structure ids.
    /// </summary>
    public List<Guid> AllowedLocationStructures { get; set; } = [];
}
