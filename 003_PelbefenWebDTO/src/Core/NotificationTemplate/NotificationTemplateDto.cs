/*
 * Read model for a notification template as returned to callers.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.NotificationTemplate
{
    public class NotificationTemplateDto : BaseDto
    {
        public Guid Id { get; set; }
        public int NotificationType { get; set; }
        public string Name { get; set; }
        public string Recipients { get; set; }
        /// <summary>
        /// Subject and Content each appear three ways: a translated string, the TranslationDto and
        /// its optional id. The create and update requests carry only the last two.
        /// </summary>
        public string SubjectTranslated { get; set; }
        public TranslationDto Subject { get; set; }
        public Guid? SubjectId { get; set; }
        public string ContentTranslated { get; set; }
        public TranslationDto Content { get; set; }
        public Guid? ContentId { get; set; }
        public string Description { get; set; }
        public int? Module { get; set; }
        public int? BusinessObject { get; set; }
    }
}
