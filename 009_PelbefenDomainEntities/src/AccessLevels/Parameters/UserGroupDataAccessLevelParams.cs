namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to user group identifiers.
/// </summary>
public class UserGroupDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to any user group.
    /// </summary>
    public bool AnyUserGroup { get; set; }
    /// <summary>
    /// Allowed user group ids.
    /// </summary>
    public List<Guid> AlloweUserGroups { get; set; } = [];
}
