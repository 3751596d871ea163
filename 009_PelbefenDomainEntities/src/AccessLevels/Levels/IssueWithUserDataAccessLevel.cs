/*
 * Records which roles link a user to an issue, with IsEmpty true when none of the role flags is
 * set.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class IssueWithUserDataAccessLevel
    {
        public bool UserAsAuthor { get; set; }
        public bool UserAsReporter { get; set; }
        public bool UserAsAssignee { get; set; }
        public bool UserAsObserver { get; set; }
        public bool UserAsAcceptor { get; set; }
        public bool UserAsActionStagePerformer { get; set; }
        public bool UserAsWorkflowFormFiller { get; set; }
        public bool UserAsServiceRecipient { get; set; }
        /// <summary>
        /// IncludeParentIssues and IncludeChildIssues are not read by IsEmpty, so an object with
        /// only these two set still counts as empty.
        /// </summary>
        public bool IncludeParentIssues { get; set; }
        public bool IncludeChildIssues { get; set; }
        public bool UserAsMentioned { get; set; }

        /// <summary>
        /// Tests nine of the eleven flags, the nine role flags.
        /// </summary>
        public bool IsEmpty()
        {
            return !this.UserAsAuthor && !this.UserAsReporter && !this.UserAsAssignee && !this.UserAsObserver &&
                !this.UserAsAcceptor && !this.UserAsActionStagePerformer && !this.UserAsWorkflowFormFiller && !UserAsServiceRecipient &&
                !UserAsMentioned;
        }
    }
}
