/*
 * Edit model for one issue category, used both as a form model and as a tree node for drop-down
 * category pickers. The name and description translations are held as TranslationInlineVM objects.
 * The language-list constructor creates them, while the parameterless one leaves them null.
 * Validation combines attributes with a Validate method that forbids a category from being its own
 * parent.
 */
using System.ComponentModel.DataAnnotations;
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;

public class IssueCategoryVM : ITreeNode, IDropDownTreeItemModel, IValidatableObject
{
    [Display(Name = "Type")]
    public bool IsContainer
        => !IssueTypeId.HasValue;

    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    [Required]
    public Guid? NameId { get; set; }

    [Display(Name = "Name")]
    public string NameTranslated { get; set; }

    [Display(Name = "Name")]
    [TranslationRequired]
    public TranslationInlineVM Name { get; set; }

    [Display(Name = "Icon")]
    public Guid? IconId { get; set; }

    [Display(Name = "Description")]
    public string? DescriptionTranslated { get; set; }

    [Display(Name = "Description")]
    public Guid? DescriptionId { get; set; }

    [Display(Name = "Description")]
    [TranslationMaxLength(512)]
    public TranslationInlineVM? Description { get; set; }

    [Display(Name = "Category - full path")]
    public string? FullPathName { get; set; }

    [Display(Name = "Icon")]
    public string? Icon { get; set; }

    [Display(Name = "Parent category")]
    public Guid? ParentId { get; set; }

    [Display(Name = "Issue type")]
    public Guid? IssueTypeId { get; set; }

    [Display(Name = "Issue type")]
    public IssueTypeVM IssueType { get; set; }

    [Display(Name = "Ticket number mask")]
    public string IssueNumberMask { get; set; }

    [Display(Name = "Issue change number mask")]
    public string IssueChangeNumberMask { get; set; }

    [Display(Name = "Order index")]
    public int? OrderIndex { get; set; }

    [Display(Name = "External key")]
    public string? ExternalKey { get; set; }

    [Display(Name = "Announcement")]
    public Guid? AnnouncementId { get; set; }

    [Display(Name = "Link")]
    public string? RedirectLinkURL { get; set; }

    [Display(Name = "System code")]
    public string? SystemCategoryCode { get; set; }

    /// <summary>
    /// The id lists start empty, so a new model can be added to without a null check unless a
    /// caller assigns null.
    /// </summary>
    [Display(Name = "Connected knowledge base categories")]
    public List<Guid> AllowedKnowledgeBaseIds { get; set; } = new();

    [Display(Name = "Custom priorities")]
    public List<Guid> CustomPriorityIds { get; set; } = new();

    [Display(Name = "Custom statuses")]
    public List<Guid> CustomStatusIds { get; set; } = new();

    [Display(Name = "Tags")]
    public List<Guid> TagIds { get; set; } = new();

    [Display(Name = "Connected configuration items")]
    public List<Guid> ConfigurationItemIds { get; set; } = new();

    public IssueCategoryVM()
    {
    }

    /// <summary>
    /// Builds the name and description holders from the given language list; the parameterless
    /// constructor leaves both null.
    /// </summary>
    public IssueCategoryVM(List<LanguageCode> avalaibleLanguages)
    {
        Name        = new TranslationInlineVM(avalaibleLanguages);
        Description = new TranslationInlineVM(avalaibleLanguages);
    }

    /// <summary>
    /// The category id serves as both the node id and its value, with the translated name as the
    /// visible text.
    /// </summary>
    public DropDownTreeItemModel GetTreeItemModel()
    {
        return new DropDownTreeItemModel
        {
            Id    = Id.ToString(),
            Text  = NameTranslated,
            Value = Id.ToString(),
        };
    }

    public void TryFillEmptyTranslations()
    {
        // The null-conditional calls make each line do nothing when that translation object was
        // never created.
        Name?.TryFillEmptyEntries();
        Description?.TryFillEmptyEntries();
    }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // The Id != null test keeps a new category, with both ids null, from failing. With Id = X
        // and ParentId = X, one error with the text "ParentId != Id" is attached to both members.
        if (ParentId == Id && Id != null)
            yield return new ValidationResult(nameof(ParentId)+" != "+nameof(Id),new[] {nameof(ParentId),nameof(Id)});
    }
}
