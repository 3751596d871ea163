namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access by employee relations.
/// </summary>
public class IssueWithSubordinateDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// Corresponds to person+user+organizational unit
    /// </summary>
    public bool SubordinateAsAuthor { get; set; }
    /// <summary>
    /// Reporter is interpreted as the organizational unit name where the issue was generated from in Helpdesk module
    /// </summary>
    public bool SubordinateAsReporter { get; set; }
    /// <summary>
    /// Assignee is interpreted as the organizational unit name of the initiating employee
    /// </summary>
    public bool SubordinateAsAssignee { get; set; }

    /// <summary>
    /// Only the three relation flags count. The set is empty when none of them is enabled.
    /// </summary>
    public bool IsEmpty()=> !SubordinateAsAuthor && !SubordinateAsReporter && !SubordinateAsAssignee;
}
