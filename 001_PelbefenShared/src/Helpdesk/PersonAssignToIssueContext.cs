/*
 * Names which issue-related person an assignment picks. Each member has a fixed number and a
 * Display name, and 5 to 8 are unused.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Helpdesk
{
    public enum PersonAssignToIssueContext
    {
        /// <summary>
        /// IssueAuthor is 0 here but 1 in IssuePersonRelationContext, and the reporter numbers are
        /// swapped the same way. Only values 9 to 12 line up by number between the two enums.
        /// </summary>
        [Display(Name = "IssueAuthor")]
        IssueAuthor = 0,

        [Display(Name = "IssueReporter")]
        IsseuReporter = 1,

        [Display(Name = "IssueLastAssignedAssigneePerson")]
        IssueLastAssignedAssigneePerson = 2,

        [Display(Name = "IssueLastAssignedObserver")]
        IssueLastAssignedObserver = 3,

        [Display(Name = "IssueServiceRecipient")]
        IssueServiceRecipient = 4,

        [Display(Name = "LastCommentAuthor")]
        LastCommentAuthor = 9,

        [Display(Name = "LastMentionedPersonInTicketComment")]
        LastMentionedPersonInTicketComment = 10,

        [Display(Name = "JiraTransferredBy")]
        JiraTransferredBy = 11,

        [Display(Name = "IssueAuthorManager")]
        IssueAuthorManager = 12
    }
}
