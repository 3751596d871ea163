/*
 * Read model of one issue comment, holding the foreign-key IDs next to the loaded Issue,
 * UserIdentity and IssueStatus objects, plus attachments, author email, the internal-entry flag
 * and mail recipient data.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment;

public class IssueCommentDto : BaseDto
{
    public Guid Id { get; set; }
    public string Content { get; set; }
    public DateTime CreatedDate { get; set; }
    public Guid IssueId { get; set; }
   
    public string AuthorEmail { get; set; }
    
    public Guid? IssueStatusId { get; set; }
    public Guid? IssueCommentTypeId { get; set; }
 
    public IssueDto Issue { get; set; }
    public Guid? UserIdentityId { get; set; }
    public UserIdentityDto UserIdentity { get; set; }
    public IssueStatusDto IssueStatus { get; set; }
    public List<IssueCommentAttachmentDto> Attachments { get; set; }

    public bool IsInternalEntry { get; set; }
    
    /// <summary>
    /// Recipients are single strings here, while CreateIssueCommentCommand takes them as lists, so
    /// the two shapes differ when mapping between them.
    /// </summary>
    public string RecipientMails { get; set; }
    public string RecipientMailsCc { get; set; }
    public string RecipientMailsBcc { get; set; }
    public string RecipientMailSubject { get; set; }
}
