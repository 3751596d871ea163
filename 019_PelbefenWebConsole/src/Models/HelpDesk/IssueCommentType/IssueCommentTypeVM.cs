/*
 * Modal edit model for an issue comment type with a translatable name and description. The
 * language-list constructor prepares inline translation editors for each given language, while the
 * parameterless one leaves them null for binding.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCommentType;

using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;

public class IssueCommentTypeVM : ModalContentVM
{

    public Guid? Id { get; set; }

    /// <summary>
    /// NameId is Required on its own, separately from the translation check on Name.
    /// </summary>
    [Display(Name = "Name")]
    [Required]
    public Guid? NameId { get; set; }

    [Display(Name = "Name")]
    public string NameTranslated { get; set; }

    [Display(Name = "Name")]
    [TranslationRequired]
    public TranslationInlineVM Name { get; set; }

    [Display(Name = "Description")]
    public Guid? DescriptionId { get; set; }

    [Display(Name = "Description")]
    [TranslationMaxLength(512)]
    public TranslationInlineVM Description { get; set; }

    [Display(Name = "Description")]
    public string DescriptionTranslated { get; set; }

    public IssueCommentTypeVM() : base(@"IssueCommentTypes/EditableIssueCommentTypeView")
    {

    }

    /// <summary>
    /// Chains to the parameterless constructor first so the view path is set before the editors are
    /// created.
    /// </summary>
    public IssueCommentTypeVM(List<LanguageCode> avalaibleLanguages) : this()
    {
        Name = new TranslationInlineVM(avalaibleLanguages);
        Description = new TranslationInlineVM(avalaibleLanguages);
    }

}
