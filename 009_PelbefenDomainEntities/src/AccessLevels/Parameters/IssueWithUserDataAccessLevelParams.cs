namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to issues related to the selected user in a role that they can be linked with.
/// </summary>
public class IssueWithUserDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to issues where the specified user is recorded as issue author.
    /// </summary>
    public bool UserAsAuthor { get; set; } = false;
    /// <summary>
    /// Allows access to issues where the specified user is recorded as reporter.
    /// </summary>
    public bool UserAsReporter { get; set; } = false;
    /// <summary>
    /// Allows access to issues where the specified user is assigned to work on the issue.
    /// </summary>
    public bool UserAsAssignee { get; set; } = false;
    /// <summary>
    /// Allows access to issues where the specified user is subscribed as observer.
    /// </summary>
    public bool UserAsObserver { get; set; } = false;
    /// <summary>
    /// Allows access to issues where the specified user is required information owner.
    /// </summary>
    public bool UserAsAcceptor { get; set; } = false;
    /// <summary>
    /// Allows access to issues where the specified user has any relation involvment with any action stage as Action Relation performer.
    /// </summary>
    public bool UserAsActionStagePerformer { get; set; } = false;
    /// <summary>
    /// Allows access to issues where the specified user has any relation involvment with any workflow form as workflow form relation form filler.
    /// </summary>
    public bool UserAsWorkflowFormFiller { get; set; } = false;
    /// <summary>
    /// Allows access to issues where the specified user has any relation involvment with any workflow form as workflow form relation service recipient.
    /// </summary>
    public bool UserAsServiceRecipient { get; set; } = false;
    /// <summary>
    /// Include parent issues if they match. Makes child issues accessible if they match.
    /// </summary>
    public bool IncludeParentIssues { get; set; } = false;
    /// <summary>
    /// Include child issues if they match. Makes parent issues accessible if they match.
    /// </summary>
    public bool IncludeChildIssues { get; set; } = false;
    /// <summary>
    /// Indicates whether the user is mentioned in the issue.
    /// </summary>
    public bool UserAsMentioned { get; set; }

    /// <summary>
    /// Indicates whether all user-based flags are disabled.
    /// </summary>
    /// <returns><see langword="true"/> when no user-based issue access is enabled; otherwise, <see langword="false"/>.</returns>
    public bool IsEmpty()=> !UserAsAuthor 
        && !UserAsReporter 
        && !UserAsAssignee 
        && !UserAsObserver 
        && !UserAsAcceptor 
        && !UserAsActionStagePerformer
        && !UserAsWorkflowFormFiller
        && !UserAsServiceRecipient
        && !UserAsMentioned;
}
