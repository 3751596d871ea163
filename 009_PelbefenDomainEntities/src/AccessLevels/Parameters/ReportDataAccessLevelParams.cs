namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to report types
/// </summary>
public class ReportDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to all report types.
    /// </summary>
    public bool AnyReport { get; set; } = false;
    /// <summary>
    /// Specific report IDs allowed by this access level.
    /// </summary>
    public List<Guid> AllowedReportIds { get; set; } = [];
}
