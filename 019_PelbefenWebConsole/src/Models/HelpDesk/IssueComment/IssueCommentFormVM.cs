/*
 * Backs the modal used to write or edit an issue comment, including the option to forward it by
 * mail with recipients, CC, BCC, a subject and chosen issue attachments. Widget settings arrive as
 * a JSON string through the string constructor. Model validation adds forward-specific checks on
 * top of the Required content. Both constructors bind the same edit view.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Others;
using System.ComponentModel.DataAnnotations;

public class IssueCommentFormVM : ModalContentVM, IValidatableObject, ITitled, IWidgetIsActive
{

    public Guid? Id { get; set; }

    public Guid IssueId { get; set; }

    public Guid? IssueTypeId { get; set; }

    public Guid? IssueCategoryId { get; set; }

    public bool HideSendButton { get; set; }
    public DateTime? ClosedDate { get; set; }
    public DateTime? ConfirmationDate { get; set; }

    [Required]
    public string Content { get; set; }

    public SelectAttachmentsVM FileUpload { get; set; }

    public List<Guid> FileResourceIds { get; set; }

    public Guid? KnowledgeBasePostId { get; set; }

    public bool IsActive { get; set; }

    public bool IsInternalEntry { get; set; }

    public Guid? IssueStatusId { get; set; }

    public Guid? IssueCommentTypeId { get; set; }

    /// <summary>
    /// The three recipient lists start empty rather than null, so a form posted without any
    /// addresses still yields usable lists.
    /// </summary>
    [Display(Name = "Recipient mails")]
    public List<string> RecipientMails { get; set; } = new List<string>();

    [Display(Name = "Recipient mails CC")]
    public List<string> RecipientMailsCc { get; set; } = new List<string>();

    [Display(Name = "Recipient mails BCC")]
    public List<string> RecipientMailsBcc { get; set; } = new List<string>();

    [Display(Name = "Mail subject")]
    public string RecipientMailSubject { get; set; }

    [Display(Name = "Issue Attachments")]
    public List<Guid> IssueAttachmentOnForward { get; set; }

    public bool ForwardTheComment { get; set; }

    public IssueCommentsWidgetParameters Parameters { get; set; }
    public string Title { get; set; }

    public IssueCommentFormVM() : base(@"Issues/EditableIssueCommentView")
    {

    }

    public IssueCommentFormVM(string parameters): base(@"Issues/EditableIssueCommentView")
    {
        // The string must be JSON for IssueCommentsWidgetParameters; missing properties keep their
        // defaults.
        Parameters = JsonConvert.DeserializeObject<IssueCommentsWidgetParameters>(parameters);
        // An absent EditorHeightPx deserializes to 0, which falls back to 100 pixels; any nonzero
        // value, even negative, is kept.
        if (Parameters.EditorHeightPx == 0) Parameters.EditorHeightPx = 100;
    }

    /// <summary>
    /// Checks apply only when ForwardTheComment is set; each failure is tied to its property name
    /// so the error appears beside that field.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // Messages come from the localizer for this type, resolved from the validation context's
        // services.
        var localizationService = (IStringLocalizer)validationContext.GetService(typeof(IStringLocalizer<IssueCommentFormVM>));

        if (ForwardTheComment && string.IsNullOrWhiteSpace(RecipientMailSubject))
        {
            yield return new ValidationResult(localizationService["RecipientMailSubject is required"].Value, new[] { "RecipientMailSubject" });
        }
        // A null list, an empty list, or a list whose first entry is null all fail this check;
        // later entries are not inspected.
        if (ForwardTheComment && (this.RecipientMails?.FirstOrDefault() == null))
        {
            yield return new ValidationResult(localizationService["RecipientMails is required"].Value, new[] { "RecipientMails" });
        }
    }
}
