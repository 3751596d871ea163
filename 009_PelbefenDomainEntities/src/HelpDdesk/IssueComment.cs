/*
 * An issue comment with HTML content and a plain-text copy derived from it, plus author, email and
 * recipient fields, status and priority links, and attachments. Setting Content keeps
 * ContentPlainText in step.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class IssueComment : BaseModel, ICloneable
{
    /// <summary>
    /// Starts with an empty attachment list so callers can add to it directly.
    /// </summary>
    public IssueComment()
    {
        Attachments = new List<IssueCommentAttachment>();
    }
    public string ContentPlainText { get; set; }
    string content;

    public string Content
    {
        get => content;
        // Recomputes ContentPlainText through HtmlHelper. Setting null leaves the previous plain
        // text in place, and a conversion exception is swallowed, which also keeps the old plain
        // text, so the two can then differ.
        set
        {
            content = value;
            if(value != null)
                try
                {
                    ContentPlainText = HtmlHelper.ConvertToPlainText(value);
                }
                catch
                {
                }
        }
    }
    public DateTime CreatedDate { get; set; }

    public Guid IssueId { get; set; }
    public Issue Issue { get; set; }

    public Guid? UserIdentityId { get; set; }
    public UserIdentity UserIdentity { get; set; }

    public string AuthorEmail { get; set; }
    public string EmailId { get; set; }

    public bool IsInternalEntry { get; set; }

    public Guid? IssueStatusId { get; set; }
    public Guid? IssueCommentTypeId { get; set; }
    public IssueStatus IssueStatus { get; set; }

    public Guid? IssuePriorityId { get; set; }

    public string? RecipientMails { get; set; }
    public string? RecipientMailsCc { get; set; }
    public string? RecipientMailsBcc { get; set; }
    public string RecipientMailSubject { get; set; }

    public string? JiraCommentId { get; set; }

    public Guid? MailBoxConfigurationId { get; set; }
    public MailboxConfiguration MailBoxConfiguration { get; set; }

    public List<IssueCommentAttachment> Attachments { get; set; }

    /// <summary>
    /// Shallow copy: the Attachments list and referenced entities are shared with the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
