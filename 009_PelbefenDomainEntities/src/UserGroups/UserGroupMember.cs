using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.UserGroups;

/// <summary>
/// Membership of a person in a user group; OrderIndex and the last queue assignment date drive
/// round-robin assignment of issues to the group's members.
/// </summary>
public class UserGroupMember : BaseModel
{
    public Guid UserGroupId { get; set; }
    public UserGroup UserGroup { get; set; }
    public Guid PersonId { get; set; }
    public Person Person { get; set; }
    public int OrderIndex { get; set; }
    public DateTime? LastAssignmentPersonToIssueByQueueDate { get; set; }
}
