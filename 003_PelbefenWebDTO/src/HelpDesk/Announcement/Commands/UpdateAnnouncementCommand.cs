/*
 * Input for updating an announcement, with the same fields as the create command. The audience is
 * given as three Guid lists, and the Id comes from UpdateCommand's own members.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Commands
{
    public class UpdateAnnouncementCommand : UpdateCommand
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
        /// The id lists start empty rather than null, so an instance that never sets them carries
        /// empty lists.
        /// </summary>
        public List<Guid> UserConditionalGroupIds { get; set; } = new List<Guid>();

        public List<Guid> UserGroupIds { get; set; } = new List<Guid>();

        public List<Guid> OrganizationalStructureIds { get; set; } = new List<Guid>();
    }
}
