/*
 * Names which person linked to an issue a context refers to. Each member has a fixed number, and 3
 * to 8 are unused. Every member except NewPerson carries a Display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Helpdesk
{
    public enum IssuePersonRelationContext
    {
        [Display(Name = "IssueReporter")]
        IssueReporter = 0,

        [Display(Name = "IssueAuthor")]
        IssueAuthor = 1,

        /// <summary>
        /// NewPerson has no Display attribute, so a Display name lookup finds none for it.
        /// </summary>
        NewPerson = 2,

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
