namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Which person of the issue a rule action works on (the stored PersonAssignToIssueInContext
    /// value: 0 the author, 1 the reporter, as the other issue-person rule actions read it).
    /// </summary>
    public enum PersonAssignToIssueInContext
    {
        Caller = 0,
        Reporter = 1,
        ServiceRecipient = 2
    }
}
