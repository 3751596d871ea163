/*
 * Flattened comment row for the comments widget, copied from IssueCommentWidgetDataDto with
 * author, status, comment type, mail and approval details already resolved to display values. The
 * DTO constructor maps field by field and converts each attachment DTO into its view model; the
 * parameterless one leaves everything unset for binding.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

using Pelbefen.Web.DTO.HelpDesk.IssueComment;

public class IssueCommentWidgetDataVM
{
    /// <summary>
    /// Id is a public field rather than a property; ASP.NET Core model binding and System.Text.Json
    /// by default work only with properties.
    /// </summary>
    public Guid Id;

    public string Content { get; set; }

    public string ContentPlainText { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid IssueId { get; set; }

    /// <summary>
    /// The DTO constructor does not set ParentIssueId, so it stays Guid.Empty unless assigned
    /// afterwards.
    /// </summary>
    public Guid ParentIssueId { get; set; }

    public Guid? UserIdentityId { get; set; }

    public Guid? UserIdentityLogoFileResourceId { get; set; }

    public Guid? PersonPhotoFileResourceId { get; set; }

    public string PersonFullName { get; set; }

    public string AuthorEmail { get; set; }

    public string EmailId { get; set; }

    public bool IsInternalEntry { get; set; }

    public Guid? IssueStatusId { get; set; }

    public string IssueStatusNameTranslated { get; set; }

    public Guid? IssueCommentTypeId { get; set; }

    public Guid? IssueCommentTypeSystemCode { get; set; }

    public string IssueCommentTypeNameTranslated { get; set; }

    public string RecipientMails { get; set; }

    public string RecipientMailsCc { get; set; }

    public string RecipientMailsBcc { get; set; }

    public string RecipientMailSubject { get; set; }

    public List<IssueCommentAttachmentVM> Attachments { get; set; }
    public bool? ApprovalResult { get; set; }
    public List<string> ApprovalConfigurationItems { get; set; }
    /// <summary>
    /// Joins the approval items with a comma and space, for example ["A", "B"] gives "A, B"; a null
    /// or empty list yields null, not an empty string.
    /// </summary>
    public string ApprovalConfigurationItemsFormatted
    {
        get
        {
            if (ApprovalConfigurationItems != null && ApprovalConfigurationItems.Count > 0)
            {
                return string.Join(", ", ApprovalConfigurationItems);
            }
            else
            {
                return null;
            }
        }
    }
    
    public IssueCommentWidgetDataVM()
    {
    }

    /// <summary>
    /// Copies every mapped field directly; ParentIssueId is the one property left at its default.
    /// </summary>
    public IssueCommentWidgetDataVM(IssueCommentWidgetDataDto dto)
    {
        this.Id = dto.Id;
        this.Content = dto.Content;
        this.ContentPlainText = dto.ContentPlainText;
        this.CreatedDate = dto.CreatedDate;
        this.IssueId = dto.IssueId;
        this.UserIdentityId = dto.UserIdentityId;
        this.UserIdentityLogoFileResourceId = dto.UserIdentityLogoFileResourceId;
        this.PersonPhotoFileResourceId = dto.PersonPhotoFileResourceId;
        this.PersonFullName = dto.PersonFullName;
        this.AuthorEmail = dto.AuthorEmail;
        this.EmailId = dto.EmailId;
        this.IsInternalEntry = dto.IsInternalEntry;
        this.IssueStatusId = dto.IssueStatusId;
        this.RecipientMails = dto.RecipientMails;
        this.RecipientMailsCc = dto.RecipientMailsCc;
        this.RecipientMailsBcc = dto.RecipientMailsBcc;
        this.RecipientMailSubject = dto.RecipientMailSubject;
        this.IssueStatusNameTranslated = dto.IssueStatusNameTranslated;
        this.IssueCommentTypeId = dto.IssueCommentTypeId;
        this.IssueCommentTypeSystemCode = dto.IssueCommentTypeSystemCode;
        this.IssueCommentTypeNameTranslated = dto.IssueCommentTypeNameTranslated;
        // Attachments becomes a fresh list, empty when dto.Attachments is empty; each attachment
        // DTO is converted in the same order.
        this.Attachments = [];
        foreach (var attchCommentDto in dto.Attachments)
        {
            this.Attachments.Add(new IssueCommentAttachmentVM(attchCommentDto));
        }

        this.ApprovalResult = dto.ApprovalResult;
        // The list is assigned by reference, not copied, so changes through this view model also
        // show in the DTO's list.
        this.ApprovalConfigurationItems = dto.ApprovalConfigurationItems;
    }

}
