/*
 * Holds the parameters of an email notification template: free-text recipients, plus subject and
 * content. Subject and content are each kept as a translated string, a required text id and an
 * inline translation editor. The language-list constructor creates both editors over the given
 * languages. Translate then builds the recipient picker and placeholder list, both fixed to the
 * help desk module.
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
using static System.Net.Mime.MediaTypeNames;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate
{
    public class EmailTemplateParamsVM : BaseNotificationTemplateParamsVM
    {
        /// <summary>
        /// Validation fails when the recipients text exceeds 4000 characters.
        /// </summary>
        [Display(Name = "Recipients")]
        [MaxLength(4000, ErrorMessage = "Recipients shouldn't have more than 4000 characters!")]
        public string Recipients { get; set; }

        [Display(Name = "Subject")]
        public string SubjectTranslated { get; set; }

        /// <summary>
        /// Nullable, so [Required] can reject a missing id. A plain Guid would always count as
        /// present.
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
        /// Only Content carries [TranslationRequired]; Subject has no such check.
        /// </summary>
        [Display(Name = "Content")]
        [TranslationRequired]
        public TranslationInlineVM Content { get; set; }

        public override NotificationTemplateType NotificationType => NotificationTemplateType.Email;
        
        public EmailRecipientsVM RecipientsList { get; set; }
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }
        
        public EmailTemplateParamsVM() : base()
        {
        }

        public EmailTemplateParamsVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Subject = new TranslationInlineVM(avalaibleLanguages);
            Content = new TranslationInlineVM(avalaibleLanguages);
        }

        /// <summary>
        /// Rebuilds both lists on every call, replacing any earlier instances, and always for
        /// HelpDesk with the Email template type.
        /// </summary>
        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            RecipientsList = new EmailRecipientsVM(localizer, apiContext, MHModule.HelpDesk);
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk, templateType: NotificationTemplateType.Email);
        }

    }
}
