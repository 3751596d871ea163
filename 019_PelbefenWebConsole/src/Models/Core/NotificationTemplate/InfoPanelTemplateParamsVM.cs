/*
 * Holds the parameters of an info panel notification template, shaped like the email one but
 * without recipient text. Subject and content are each a translated string, a required id and an
 * inline translation editor. Translate builds only the placeholder list, using the help desk
 * module and the Email template type, and does not assign RecipientsList.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate
{
    public class InfoPanelTemplateParamsVM : BaseNotificationTemplateParamsVM
    {
        [Display(Name = "Subject")]
        public string SubjectTranslated { get; set; }

        /// <summary>
        /// Nullable, so [Required] can detect a missing id instead of accepting a default Guid.
        /// </summary>
        [Required]
        [Display(Name = "Subject")]
        public Guid? SubjectId { get; set; }

        [Display(Name = "Subject")]
        public TranslationInlineVM Subject { get; set; }

        [Display(Name = "Content")]        
        public string ContentTranslated { get; set; }

        [Required]
        [Display(Name = "Content")]
        public Guid? ContentId { get; set; }

        /// <summary>
        /// Only Content carries [TranslationRequired]; Subject is not checked this way.
        /// </summary>
        [Display(Name = "Content")]
        [TranslationRequired]
        public TranslationInlineVM Content { get; set; }

        public override NotificationTemplateType NotificationType => NotificationTemplateType.InfoPanel;
        
        public EmailRecipientsVM RecipientsList { get; set; }
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }
        
        public InfoPanelTemplateParamsVM() : base()
        {
        }

        /// <summary>
        /// Both editors are created over the same language list, so subject and content offer the
        /// same languages.
        /// </summary>
        public InfoPanelTemplateParamsVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Subject = new TranslationInlineVM(avalaibleLanguages);
            Content = new TranslationInlineVM(avalaibleLanguages);
        }

        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            PlaceHolderFields = new PlaceholderFieldsVM();
            // Placeholders are requested with NotificationTemplateType.Email, not InfoPanel, so
            // they match the email template's set.
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk, templateType: NotificationTemplateType.Email);
        }
    }
}
