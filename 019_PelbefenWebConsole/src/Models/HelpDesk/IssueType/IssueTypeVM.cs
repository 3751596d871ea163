/*
 * Backs the issue type editor modal, with validation attributes on the name translation, number
 * masks, order and allowed statuses. The parameterless constructor passes the editor view to the
 * base. The language-list constructor adds an inline translation editor on top of that, while the
 * DTO constructor copies only id, translated name and order.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueType;

public class IssueTypeVM: ModalContentVM
{
    public Guid? Id { get; set; }

    [Display(Name = nameof(Name))]
    public string NameTranslated { get; set; }

    /// <summary>
    /// Required makes the form invalid while no name translation id is posted.
    /// </summary>
    [Required]
    [Display(Name = nameof(Name))]
    public Guid? NameId { get; set; }

    [Display(Name = nameof(Name))]
    [TranslationRequired]
    public TranslationInlineVM Name { get; set; }

    [Display(Name = "Ticket number mask")]
    public string Mask { get; set; }

    [Display(Name = "Change number mask")]
    public string ChangeMask { get; set; }

    public Guid? SystemTypeCode { get; set; }

    public int OrderIndex { get; set; }

    [Display(Name = "Issue status")]
    public List<Guid> IssueStatusIds { get; set; }

    [Display(Name = "External Key")]
    public string ExternalKey { get; set; }

    public IssueTypeVM() : base("IssueTypes/EditableIssueTypeView")
    {
    }

    /// <summary>
    /// This constructor does not chain to this(), so the base gets no view string from here and
    /// Name stays null.
    /// </summary>
    public IssueTypeVM(IssueTypeDto dto)
    {
        this.Id = dto.Id;
        this.NameTranslated = dto.NameTranslated;
        this.OrderIndex = dto.OrderIndex;
    }

    public IssueTypeVM(List<LanguageCode> avalaibleLanguages) : this()
    {
        Name = new TranslationInlineVM(avalaibleLanguages);
    }
}
