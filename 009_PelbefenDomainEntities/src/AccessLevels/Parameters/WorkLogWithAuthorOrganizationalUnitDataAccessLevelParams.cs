namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to worklogs by worklog author organizational unit.
/// </summary>
public class WorkLogWithAuthorOrganizationalUnitDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Only the explicit list decides emptiness. Setting this flag alone still reports the set as
    /// empty.
    /// </summary>
    public bool MyOrganizationalUnits { get; set; }
    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
    /// <summary>
    /// Empty when no organizational unit id is listed.
    /// </summary>
    public bool IsEmpty() => !AllowedOrganizationalUnits.Any();
}
