/*
 * Models one comment on an issue: its content and a plain-text copy, the author as a user or an
 * email address, an internal flag, and optional status, priority and type. It also holds the mail
 * recipients and subject, an optional mailbox configuration, and lists of attachments, approvals
 * and mentions.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueCommentEF : HorizonEntityBase, IIssueUpdatingComponent
    {
        public string Content { get; set; }
        public string ContentPlainText { get; set; }
        public System.DateTime CreatedDate { get; set; }
        /// <summary>
        /// IssueId is a non-nullable Guid, so GetIssueId converts it to Guid? and never returns
        /// null for a comment.
        /// </summary>
        public System.Guid IssueId { get; set; }
        public IssueEF Issue { get; set; }
        public Nullable<System.Guid> UserIdentityId { get; set; }
        public UserIdentityEF UserIdentity { get; set; }
        public string AuthorEmail { get; set; }
        public string EmailId { get; set; }
        public bool IsInternalEntry { get; set; }
        public Nullable<System.Guid> IssueStatusId { get; set; }
        public IssueStatusEF IssueStatus { get; set; }
        public Nullable<System.Guid> IssuePriorityId { get; set; }
        public IssuePriorityEF IssuePriority { get; set; }
        public Nullable<System.Guid> IssueCommentTypeId { get; set; }
        public IssueCommentTypeEF IssueCommentType { get; set; }
        public string RecipientMails { get; set; }
        public string RecipientMailsCc { get; set; }
        public string RecipientMailsBcc { get; set; }
        public string RecipientMailSubject { get; set; }
        public string JiraCommentId { get; set; }
        public Nullable<System.Guid> MailBoxConfigurationId { get; set; }
        public MailBoxConfigurationEF MailBoxConfiguration { get; set; }
        /// <summary>
        /// Attachments, Approvals and Mentions are concrete Lists, unlike the ICollection
        /// navigations used for most collections in these entities.
        /// </summary>
        public List<IssueCommentAttachmentEF> Attachments { get; set; }

        public List<IssueApprovalEF> Approvals { get; set; }
        public List<IssueCommentMentionEF> Mentions { get; set; }

        /// <summary>
        /// Avoiding the usage of reflection to access the IssueId (which is the most frequently accessed PopertyInfo in this domain)
        /// </summary>
        public Guid? GetIssueId() => IssueId;
    }
}
