/*
 * Create request for a notification template, checked with DataAnnotations attributes before use.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.NotificationTemplate.Commands
{
    public class CreateNotificationTemplateCommand : CreateCommand
    {
        /// <summary>
        /// The type is a plain integer here, while the queue DTO uses a typed NotificationType.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int NotificationType { get; set; }
        /// <summary>
        /// The messages fill {0} with the member name and {1} with the limit, so a 256-character
        /// Name fails with "The Name shouldn't have more than 255 characters."
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }
        [MaxLength(4000, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Recipients { get; set; }
        /// <summary>
        /// Subject and Content each pair an optional id with a TranslationDto.
        /// </summary>
        public Guid? SubjectId { get; set; }
        public TranslationDto Subject { get; set; }
        public Guid? ContentId { get; set; }
        public TranslationDto Content { get; set; }
        [MaxLength(1024, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Description { get; set; }
        public int? Module { get; set; }
        public int? BusinessObject { get; set; }
    }
}
