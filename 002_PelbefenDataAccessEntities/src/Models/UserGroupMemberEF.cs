/*
 * Membership row linking a person to a user group. It carries an OrderIndex and the nullable
 * LastAssignmentPersonToIssueByQueueDate timestamp.
 */
namespace Pelbefen.DataAccess.Entities.Models;

public class UserGroupMemberEF : HorizonEntityBase
{
    public Guid UserGroupId { get; set; }
    public Guid PersonId { get; set; }
    public PersonEF Person { get; set; }
    public UserGroupEF UserGroup { get; set; }
    public int OrderIndex { get; set; }
    public DateTime? LastAssignmentPersonToIssueByQueueDate { get; set; }
}
