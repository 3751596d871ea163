namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Issue rule set keyed by assignee group ids.
/// </summary>
public class IssueWithAssigneeGroupDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Covers issues whose assignee group is one of the current user's groups.
    /// </summary>
    public bool MyUserAssigneGroupIssues { get; set; }
    /// <summary>
    /// Covers issues that have no assignee group.
    /// </summary>
    public bool NoUserAssigneGroup { get; set; }
    /// <summary>
    /// Include parent issues if they match. Makes child issues accessible if they match.
    /// </summary>
    public bool IncludeParentIssues { get; set; } = false;
    /// <summary>
    /// Include child issues if they match. Makes parent issues accessible if they match.
    /// </summary>
    public bool IncludeChildIssues { get; set; } = false;
    public List<Guid> AllowedUserAssigneGroup { get; set; } = [];
}
