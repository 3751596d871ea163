/*
 * View model for an SMS notification template: a recipients string limited to 4000 characters and
 * translated content, without the title the portal model carries. Translate must run before a view
 * reads RecipientsList or PlaceHolderFields, which it builds with the SMS recipient list and
 * HelpDesk placeholders for the SMS template type.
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

public class SMSTemplateParamsVM : BaseNotificationTemplateParamsVM
{
    [Display(Name = "Recipients")]
    [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
    public string? Recipients { get; set; }

    [Display(Name = "Content")]
    public string? ContentTranslated { get; set; }

    /// <summary>
    /// ContentId is required on top of the TranslationRequired check on Content, so both must pass
    /// for the model to validate.
    /// </summary>
    [Required]
    [Display(Name = "Content")]
    public Guid? ContentId { get; set; }

    [Display(Name = "Content")]
    [TranslationRequired]
    public TranslationInlineVM? Content { get; set; } = default!;
    public override NotificationTemplateType NotificationType => NotificationTemplateType.SMS;

    public SMSRecipientsVM RecipientsList { get; set; } = default!;

    public PlaceholderFieldsVM PlaceHolderFields { get; set; } = default!;

    public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
    {
        RecipientsList = new SMSRecipientsVM(localizer);
        PlaceHolderFields = new PlaceholderFieldsVM();
        PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk, templateType: NotificationTemplateType.SMS);
    }

    public SMSTemplateParamsVM()
    {
    }

    public SMSTemplateParamsVM(List<LanguageCode> avalaibleLanguages) : this()
    {
        Content = new TranslationInlineVM(avalaibleLanguages);
    }
}
