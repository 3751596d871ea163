namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to worklogs made by people connected to specific user groups.
/// </summary>
public class WorkLogWithAuthorInUserGroupDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Work logs whose author belongs to one of these user groups.
    /// </summary>
    public List<Guid> AllowedUserGroups { get; set; } = [];
    /// <summary>
    /// Empty when no group id is listed.
    /// </summary>
    public bool IsEmpty() => !AllowedUserGroups.Any();

}
