/*
 * Plain view model of a saved issue comment with its author, status and attachments. Recipient
 * fields are single strings here, whereas the comment form holds them as lists.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Models.HelpDesk.IssueStatus;

public class IssueCommentVM
{
    public Guid Id { get; set; }

    public string Content { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid IssueId { get; set; }

    public Guid? UserIdentityId { get; set; }

    /// <summary>
    /// Set independently of UserIdentityId; nothing in this class keeps the id and the nested
    /// object in step.
    /// </summary>
    public UserIdentityVM UserIdentity { get; set; }

    public string AuthorEmail { get; set; }

    public bool IsInternalEntry { get; set; }

    public Guid? IssueStatusId { get; set; }

    public IssueStatusVM IssueStatus { get; set; }

    public string RecipientMails { get; set; }

    public string RecipientMailsCc { get; set; }

    public string RecipientMailsBcc { get; set; }

    public string RecipientMailSubject { get; set; }

    public List<IssueCommentAttachmentVM> Attachments { get; set; }
}
