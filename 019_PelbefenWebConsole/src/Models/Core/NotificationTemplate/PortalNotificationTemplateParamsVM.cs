/*
 * View model for a Portal-type notification template, holding a translated title and content plus
 * a recipients string. Title and content each appear three ways: per-language editable values, a
 * required id and a display string. Translate builds the recipient choices and placeholder fields,
 * so it must run before a view reads RecipientsList or PlaceHolderFields, which stay null until
 * then.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate;

public class PortalNotificationTemplateParamsVM : BaseNotificationTemplateParamsVM
{
    [Display(Name = "Title")]
    public string? TitleTranslated { get; set; }

    /// <summary>
    /// TitleId and ContentId are both required, but only Content carries TranslationRequired, so
    /// Title's per-language values are not checked by that attribute.
    /// </summary>
    [Required]
    [Display(Name = "Title")]
    public Guid? TitleId { get; set; }

    [Display(Name = "Title")]
    public TranslationInlineVM? Title { get; set; } = default!;

    [Display(Name = "Content")]
    public string? ContentTranslated { get; set; }

    [Required]
    [Display(Name = "Content")]
    public Guid? ContentId { get; set; }

    [Display(Name = "Content")]
    [TranslationRequired]
    public TranslationInlineVM? Content { get; set; } = default!;

    [Display(Name = "Recipients")]
    public string? Recipients { get; set; }

    public PortalRecipientsVM RecipientsList { get; set; } = default!;

    public PlaceholderFieldsVM PlaceHolderFields { get; set; } = default!;

    public override NotificationTemplateType NotificationType => NotificationTemplateType.Portal;

    public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
    {
        RecipientsList = new PortalRecipientsVM(localizer);
        PlaceHolderFields = new PlaceholderFieldsVM();
        // HelpDesk and the Portal template type are passed, so the placeholder fields match this
        // template kind.
        PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk, templateType: NotificationTemplateType.Portal);
    }

    public PortalNotificationTemplateParamsVM()
    {
    }

    public PortalNotificationTemplateParamsVM(List<LanguageCode> avalaibleLanguages) : this()
    {
        Content = new TranslationInlineVM(avalaibleLanguages);
        Title = new TranslationInlineVM(avalaibleLanguages);
    }
}
