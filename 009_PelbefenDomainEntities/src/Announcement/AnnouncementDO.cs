/*
 * An announcement with optional publish and expiration dates, an author, translated title and
 * content, a confirmation flag and an optional widget definition. Its audience is kept in three
 * join lists: user groups, organizational structures and user conditional groups. User
 * confirmations are kept in a fourth list. Each join row points back through AnnouncementId.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.Announcement
{
    public class AnnouncementDO : BaseModel
    {
        public List<AnnouncementUserGroupDO> AnnouncementUserGroups { get; set; } = new List<AnnouncementUserGroupDO>();
        public List<AnnouncementOrganizationalStructureDO> AnnouncementOrganizationalStructures { get; set; } = new List<AnnouncementOrganizationalStructureDO>();
        public List<AnnouncementUserConfirmationDO> Confirmations { get; set; } = new List<AnnouncementUserConfirmationDO>();
        /// <summary>
        /// The conditional-groups list is set here, while the other three lists use property
        /// initialisers. Either way, all four lists are non-null on a new object.
        /// </summary>
        public AnnouncementDO()
        {
            AnnouncementUserConditionalGroups = new List<AnnouncementUserConditionalGroupDO>();
        }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public Guid? AuthorId { get; set; }

        /// <summary>
        /// TitleOld and ContentOld are plain strings kept beside the Translation-based Title and
        /// Content. This class does not keep the two forms in step.
        /// </summary>
        public string TitleOld { get; set; }

        public Translation Title { get; set; }
        public Guid? TitleId { get; set; }

        public string ContentOld { get; set; }

        public Translation Content { get; set; }
        public Guid? ContentId { get; set; }

        public bool ConfirmationRequired { get; set; }

        public List<AnnouncementUserConditionalGroupDO> AnnouncementUserConditionalGroups { get; set; }

        /// <summary>
        /// Optional widget link, made of a nullable key plus its navigation.
        /// </summary>
        public Guid? WidgetDefinitionId { get; set; }
        public WidgetDefinition WidgetDefinition { get; set; }
    }
}
