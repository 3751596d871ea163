/*
 * Update request for a notification template, with the same validated fields as the create request
 * except NotificationType, which it does not carry.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.NotificationTemplate.Commands
{
    public class UpdateNotificationTemplateCommand : UpdateCommand
    {
        /// <summary>
        /// Name must be present and at most 255 characters long; Recipients allows up to 4000
        /// characters and Description up to 1024.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }
        [MaxLength(4000, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Recipients { get; set; }
        public Guid? SubjectId { get; set; }
        public TranslationDto Subject { get; set; }
        public Guid? ContentId { get; set; }
        public TranslationDto Content { get; set; }
        [MaxLength(1024, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Description { get; set; }
        /// <summary>
        /// Module and BusinessObject are optional integers.
        /// </summary>
        public int? Module { get; set; }
        public int? BusinessObject { get; set; }
    }
}
