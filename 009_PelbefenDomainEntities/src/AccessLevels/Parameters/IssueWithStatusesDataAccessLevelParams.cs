namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to issues by status.
/// </summary>
public class IssueWithStatusesDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// AnyStatus covers all statuses. NoStatus covers issues without a status.
    /// </summary>
    public bool AnyStatus { get; set; } 
    public bool NoStatus { get; set; } 
    public List<Guid> AllowedIssueStatses { get; set; } = [];
}
