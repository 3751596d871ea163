/*
 * Backs the issue urgency editor modal, holding the name translation, weight and color together
 * with the validation attributes checked on post.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueUrgency;

public class IssueUrgencyVM : ModalContentVM
{
    public Guid? Id { get; set; }

    [Display(Name = nameof(Name))]
    public string NameTranslated { get; set; }

    [Display(Name = nameof(Name))]
    [Required(ErrorMessage = "Name is required!")]
    public Guid? NameId { get; set; }

    [Display(Name = nameof(Name))]
    [TranslationRequired]
    public TranslationInlineVM Name { get; set; }

    /// <summary>
    /// Weight must be present and lie within 0 to 10 inclusive, so 11 or null fails validation.
    /// </summary>
    [Required]
    [Range(0, 10)]
    [Display(Name= "Weight")]
    public int? Weight { get; set; }

    [Display(Name = "Color")]
    public string Color { get; set; }

    public IssueUrgencyVM() : base("IssueUrgencies/EditableIssueUrgencyView")
    {
        // New urgencies default to white, and the language-list constructor keeps that default
        // because it chains to this().
        Color = "#FFFFFF";
    }

    public IssueUrgencyVM(List<LanguageCode> avalaibleLanguages) : this()
    {
        Name = new TranslationInlineVM(avalaibleLanguages);
    }            
}
