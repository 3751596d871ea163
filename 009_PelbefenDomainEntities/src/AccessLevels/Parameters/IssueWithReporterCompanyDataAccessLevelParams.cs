namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to reporter company identifiers.
/// </summary>
public class IssueWithReporterCompanyDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to issues of reporter companies connected to the current user organizational units.
    /// </summary>
    public bool MyReporterCompanies { get; set; }
    /// <summary>
    /// Allowed reporter company identifiers.
    /// </summary>
    public List<String> AllowedReporterCompanies { get; set; } = [];
}
