/*
 * Holds an assignee rule: a flag for issues with no assignee plus allowed assignee ids.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class IssueWithAssigneeDataAccessLevelParams : DataAccessLevelParameters
{
    public bool NoAssignee { get; set; } = false;
    public List<Guid> AllowedAssignees { get; set; } = new List<Guid>();
}
