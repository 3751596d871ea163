/*
 * Holds a help desk announcement: an optional publish and expiration window, an optional author, a
 * translatable title and content, an optional widget definition, and audience links to user
 * groups, organizational structures and user conditional groups, plus confirmation records for
 * individual users. Each link class pairs the announcement's Guid and navigation object with the
 * target's nullable Guid and navigation object. The classes only hold values, and other code fills
 * them.
 */
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement
{
    public class AnnouncementDto : Common.BaseDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Both dates are nullable, and this class applies no ordering between them.
        /// </summary>
        public DateTime? PublishDate { get; set; }
        public DateTime? ExpirationDate { get; set; }

        public Guid? AuthorId { get; set; }

        /// <summary>
        /// The title appears in three forms: a translated string, the TranslationDto and that
        /// TranslationDto's Guid. Nothing here keeps them in step, and Content below follows the
        /// same pattern.
        /// </summary>
        public string TitleTranslated { get; set; }
        public TranslationDto Title { get; set; }
        public Guid? TitleId { get; set; }


        public string ContentTranslated { get; set; }
        public TranslationDto Content { get; set; }
        public Guid? ContentId { get; set; }

        /// <summary>
        /// These two lists start empty, so callers can add to them without a null check.
        /// AnnouncementUserConditionalGroups and Confirmations below have no initializer and stay
        /// null until set.
        /// </summary>
        public List<AnnouncementUserGroupDto> AnnouncementUserGroups { get; set; } = new List<AnnouncementUserGroupDto>();
        public List<AnnouncementOrganizationalStructureDto> AnnouncementOrganizationalStructures { get; set; } = new List<AnnouncementOrganizationalStructureDto>();

        public bool ConfirmationRequired { get; set; }
        public List<AnnouncementUserConditionalGroupDto> AnnouncementUserConditionalGroups { get; set; }

        public List<AnnouncementUserConfirmationDto> Confirmations { get; set; }

        public Guid? WidgetDefinitionId { get; set; }
        public WidgetDefinitionDto WidgetDefinition { get; set; }
    }

    public class AnnouncementOrganizationalStructureDto : Common.BaseDto
    {
        public Guid AnnouncementId { get; set; }
        /// <summary>
        /// The back reference to AnnouncementDto lets an announcement and its link entries point at
        /// each other. A graph with both directions set is therefore cyclic.
        /// </summary>
        public AnnouncementDto Announcement { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public OrganizationalStructureDto OrganizationalStructure { get; set; }
    }

    public class AnnouncementUserConditionalGroupDto : Common.BaseDto
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementDto Announcement { get; set; }
        public Guid? UserConditionalGroupId { get; set; }
        public UserConditionalGroupDto UserConditionalGroup { get; set; }
    }

    public class AnnouncementUserConfirmationDto : Common.BaseDto
    {
        /// <summary>
        /// Unlike the other link classes, a confirmation carries its own Id, and its UserId is a
        /// non-nullable Guid.
        /// </summary>
        public Guid Id { get; set; }
        public Guid AnnouncementId { get; set; }
        public AnnouncementDto Announcement { get; set; }  
        public Guid UserId { get; set; }                   
        public PersonDto User { get; set; }                
    }

    public class AnnouncementUserGroupDto : Common.BaseDto
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementDto Announcement { get; set; }
        public Guid? UserGroupId { get; set; }
        public UserGroupDto UserGroup { get; set; }
    }
}
