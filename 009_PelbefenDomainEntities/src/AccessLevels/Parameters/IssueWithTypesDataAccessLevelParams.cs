namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to issue types
/// </summary>
public class IssueWithTypesDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// AnyType covers every type. NoType covers issues with no type set.
    /// </summary>
    public bool AnyType { get; set; }
    public bool NoType { get; set; }
    /// <summary>
    /// Allowed issue types ids."/>
    /// </summary>
    public List<Guid> AllowedIssueTypes { get; set; } = [];
}
