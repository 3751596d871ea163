namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to worklogs relative to the current user's work-log relations.
/// </summary>
public class WorkLogDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to any worklog independent of assignee or assigner person.
    /// </summary>
    public bool AnyWorkLog { get; set; } = false;
    /// <summary>
    /// Allows access to worklogs assigned to the current user or assigned by the current user.
    /// </summary>
    public bool MyWorkLogs { get; set; } = false;
    /// <summary>
    /// Allows access to worklogs assigned to or by people that the current user can manage.
    /// </summary>
    public bool MySubordinateWorkLogs { get; set; } = false;
    
    /// <summary>
    /// Specific person ids allowed by this access level.
    /// </summary>
    public List<Guid> AllowedPersonIds { get; set; } = [];
    /// <summary>
    /// Only the three flags decide emptiness. AllowedPersonIds is not consulted here.
    /// </summary>
    public bool IsEmpty() => !AnyWorkLog && !MyWorkLogs && !MySubordinateWorkLogs;
}
