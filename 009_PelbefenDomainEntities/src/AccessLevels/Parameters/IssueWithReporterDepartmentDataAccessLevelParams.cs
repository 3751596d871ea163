namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to reporter department identifiers.
/// </summary>
public class IssueWithReporterDepartmentDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to issues of reporter departments connected to the current user organizational units.
    /// </summary>
    public bool MyReporterDepartments { get; set; }
    /// <summary>
    /// Allowed reporter department identifiers.
    /// </summary>
    public List<String> AllowedReporterDepartments { get; set; } = [];
}
