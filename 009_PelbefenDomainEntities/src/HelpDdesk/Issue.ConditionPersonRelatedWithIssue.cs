namespace Pelbefen.Domain.Entities.HelpDdesk
{
    public partial class Issue
    {
        /// <summary>
        /// Which person of the issue a rule condition looks at (stored as an int in the
        /// condition's PersonRelatedWithIssueInContext; 0 the author and 1 the reporter, as in the
        /// other issue-person rule settings).
        /// </summary>
        public enum ConditionPersonRelatedWithIssue
        {
            Author = 0,
            Reporter = 1,
            LastAssignedPerson = 2
        }
    }
}
