/*
 * Holds a rule that pairs user groups with the member roles that grant access.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class IssueWithUserGroupMemberDataAccessLevelParams : DataAccessLevelParameters
{
    public bool MyUserGroups { get; set; }
    public bool MemberAsAuthor { get; set; }
    public bool MemberAsReporter { get; set; }

    /// <summary>
    /// Returns true when no group source is set or no role is chosen, so MyUserGroups true with
    /// both role flags false still returns true.
    /// </summary>
    public bool IsEmpty() => (!MyUserGroups && !this.AllowedUserGroups.Any()) || (!MemberAsAuthor && !MemberAsReporter);

    public List<Guid> AllowedUserGroups { get; set; } = [];

}
