namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access issue priority level scoped properties.
/// </summary>
public class IssueWithPrioritiesDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// AnyPriority covers every priority. NoPriority covers issues with no priority set.
    /// </summary>
    public bool AnyPriority{ get; set; }
    public bool NoPriority{ get; set; }
    /// <summary>
    /// Allowed poriorities ids."/>
    /// </summary>
    public List<Guid> AllowedIssuePriorities { get; set; } = [];
}
