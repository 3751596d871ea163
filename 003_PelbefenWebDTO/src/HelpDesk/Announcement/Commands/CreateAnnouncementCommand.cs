/*
 * Input for creating an announcement. Its scalar fields match AnnouncementDto's, but the audience
 * is given as three plain Guid lists instead of link objects, and the widget is given only by its
 * Guid.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Commands
{
    public class CreateAnnouncementCommand : CreateCommand
    {
        public DateTime? PublishDate { get; set; }
        public DateTime? ExpirationDate { get; set; }

        public Guid? AuthorId { get; set; }

        public Guid? TitleId { get; set; }
        public TranslationDto Title { get; set; }

        public Guid? ContentId { get; set; }
        public TranslationDto Content { get; set; }

        public Guid? WidgetDefinitionId { get; set; }

        public bool ConfirmationRequired { get; set; }

        /// <summary>
        /// All three id lists start empty rather than null, so an instance built without setting
        /// them yields empty lists.
        /// </summary>
        public List<Guid> UserConditionalGroupIds { get; set; } = new List<Guid>();

        public List<Guid> UserGroupIds { get; set; } = new List<Guid>();

        public List<Guid> OrganizationalStructureIds { get; set; } = new List<Guid>();
    }
}
