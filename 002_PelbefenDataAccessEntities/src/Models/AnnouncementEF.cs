/*
 * Entity for an announcement with optional publish and expiration dates, an optional author, title
 * and content, and a flag saying whether readers must confirm it. Its audience is held as join
 * rows to conditional user groups, user groups and organizational structures, and confirmations
 * are kept as separate rows.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.Models.Dashboards;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class AnnouncementEF : HorizonEntityBase
    {
        public DateTime? PublishDate { get; set; }
        public DateTime? ExpirationDate { get; set; }

        public Guid? AuthorId { get; set; }
        public PersonEF Author { get; set; }

        /// <summary>
        /// Title and content each exist both as a plain string and as an optional reference to a
        /// translation row.
        /// </summary>
        public string TitleOld { get; set; }
        public TranslationEF Title { get; set; }
        public Guid? TitleId { get; set; }

        public string ContentOld { get; set; }
        public TranslationEF Content { get; set; }
        public Guid? ContentId { get; set; }
        public bool ConfirmationRequired { get; set; }

        public virtual ICollection<IssueCategoryEF> IssueCategory { get; set; }


        public Guid? WidgetDefinitionId { get; set; }
        public WidgetDefinitionEF? WidgetDefinition { get; set; }

        // Navigation properties
        public List<AnnouncementUserConditionalGroupEF> AnnouncementUserConditionalGroups { get; set; } = new();
        public List<AnnouncementUserGroupEF> AnnouncementUserGroups { get; set; } = new();
        public List<AnnouncementOrganizationalStructureEF> AnnouncementOrganizationalStructures { get; set; } = new();
        public List<AnnouncementUserConfirmationEF> Confirmations { get; set; } = new();
    }
}
