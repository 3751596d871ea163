/*
 * Modal form model for a help desk comment template, rendered by the
 * EditableIssueCommentTemplateView partial. Besides the template fields, it carries the linked
 * knowledge base post and a placeholder field list. That list stays null until Initialize is
 * called with a localizer and an API context.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplate;

public class IssueCommentTemplateVM : ModalContentVM
{

    public IssueCommentTemplateVM()
        : base("IssueCommentTemplates/EditableIssueCommentTemplateView")
    {
    }

    public void Initialize(IStringLocalizer localizer, ApiContext apiContext)
    {
        // Each call replaces the placeholder list with a fresh instance and calls InitializeAsync
        // on it for the HelpDesk module.
        PlaceHolderFields = new PlaceholderFieldsVM();
        PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
    }

    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    public string Name { get; set; }

    [Display(Name = "Author")]
    public Guid? AuthorId { get; set; }

    [Display(Name = "Author")]
    public PersonVM? Author { get; set; }

    [Display(Name = "Content")]
    public string? Content { get; set; }

    [Display(Name = "Knowledgebase post")]
    public Guid? KnowledgeBasePostId { get; set; }

    [Display(Name = "Internal entry")]
    public bool IsInternalEntry { get; set; }

    [Display(Name = "Is default")]
    public bool IsDefault { get; set; }

    [Display(Name = "Position")]
    public int OrderIndex { get; set; }

    public KnowledgeBasePostSummaryVM? KnowledgeBasePost { get; set; }

    public PlaceholderFieldsVM? PlaceHolderFields { get; set; }

}
