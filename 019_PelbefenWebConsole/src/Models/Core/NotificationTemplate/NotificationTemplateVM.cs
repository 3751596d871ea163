/*
 * Holds the form data for a notification template shown in a modal. Subject and content each come
 * as three members: a required translation id, a translated display string and an inline
 * translation editor model.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate
{
    public class NotificationTemplateVM : ModalContentVM
    {
        public Guid? Id { get; set; }
        public NotificationTemplateType NotificationType { get; set; }

        [Display(Name = "Name")]
        public string? Name { get; set; }

        [Display(Name = "Recipients")]
        public string? Recipients { get; set; }

        [Display(Name = "Subject")]
        public string? SubjectTranslated { get; set; }


        /// <summary>
        /// Model validation fails when no subject translation id is bound, even if
        /// SubjectTranslated holds text.
        /// </summary>
        [Required]
        [Display(Name = "Subject")]
        public Guid? SubjectId { get; set; }

        [Display(Name = "Subject")]
        public TranslationInlineVM? Subject { get; set; }

        [Display(Name = "Content")]
        public string? ContentTranslated { get; set; }

        [Required]
        [Display(Name = "Content")]
        public Guid? ContentId { get; set; }

        /// <summary>
        /// Unlike Subject, the content editor model also carries the TranslationRequired validation
        /// attribute.
        /// </summary>
        [Display(Name = "Content")]
        [TranslationRequired]
        public TranslationInlineVM? Content { get; set; }

        [Display(Name = "Description")]
        public string? Description { get; set; }


    }
}
