/*
 * Request payload for posting an issue comment, with optional status, comment type and
 * knowledge-base post IDs, an internal-entry flag, mail recipients split into To, Cc and Bcc lists
 * plus a subject, and attachments.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands
{
    public class CreateIssueCommentCommand : CreateCommand
    {
        public string Content { get; set; }
        public Guid IssueId { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }
        public bool IsInternalEntry { get; set; }
        public Guid? IssueStatusId { get; set; }
        public Guid? IssueCommentTypeId { get; set; }
        public List<string> RecipientMails { get; set; }
        public List<string> RecipientMailsCc { get; set; }
        public List<string> RecipientMailsBcc { get; set; }
        public string RecipientMailSubject { get; set; }
        public List<IssueCommentAttachmentDto> Attachments { get; set; }
        /// <summary>
        /// Starts as an empty list, so a command that never sets it holds no IDs rather than null.
        /// </summary>
        public List<Guid> IssueAttachmentOnForward { get; set; } = new List<Guid>();
    }
}
