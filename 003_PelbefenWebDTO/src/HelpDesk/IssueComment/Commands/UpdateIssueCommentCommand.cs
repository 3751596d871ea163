/*
 * Update request for an issue comment, carrying its text, creation date, issue and user IDs,
 * internal-entry flag and attachment list on top of UpdateCommand's members.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands
{
    public class UpdateIssueCommentCommand : UpdateCommand
    {
        public string Content { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid IssueId { get; set; }
        public Guid UserIdentityId { get; set; }

        public bool IsInternalEntry { get; set; }

        public List<IssueCommentAttachmentDto> Attachments { get; set; }
    }
}
