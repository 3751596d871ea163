/*
 * Flattened view of one issue comment that carries already translated status and comment-type
 * names and the author's name, photo and logo file IDs as plain values instead of nested DTOs,
 * along with recipients, attachments and approval data.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment;

public class IssueCommentWidgetDataDto : BaseDto
{
    /// <summary>
    /// Identifier of the comment.
    /// </summary>
    public Guid Id { get; set; }
    public string Content { get; set; }
    /// <summary>
    /// Kept beside Content, so a plain-text form of the body travels with the stored one.
    /// </summary>
    public string ContentPlainText { get; set; }
    public DateTime CreatedDate { get; set; }
    public Guid IssueId { get; set; }
    public Guid? UserIdentityId { get; set; }
    public Guid? UserIdentityLogoFileResourceId { get; set; }
    public Guid? PersonPhotoFileResourceId { get; set; }
    public string PersonFullName { get; set; }
    public string AuthorEmail { get; set; }
    public string EmailId { get; set; }

    public bool IsInternalEntry { get; set; }
    public string IssueStatusNameTranslated { get; set; }
    public Guid? IssueStatusId { get; set; }
    public Guid? IssueCommentTypeId { get; set; }
    /// <summary>
    /// Typed as a nullable Guid, like the ID fields, not as a string or number.
    /// </summary>
    public Guid? IssueCommentTypeSystemCode { get; set; }
    public string IssueCommentTypeNameTranslated { get; set; }
    public string RecipientMails { get; set; }
    public string RecipientMailsCc { get; set; }
    public string RecipientMailsBcc { get; set; }
    public string RecipientMailSubject { get; set; }
    
    public List<IssueCommentAttachmentDto> Attachments { get; set; }
    
    /// <summary>
    /// Nullable, so it can be true, false or unset; ApprovalConfigurationItems holds plain strings
    /// beside it.
    /// </summary>
    public bool? ApprovalResult { get; set; }
    public List<string> ApprovalConfigurationItems { get; set; }
}
