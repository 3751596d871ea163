/*
 * Join row that ties an announcement, through a required AnnouncementId, to an organizational
 * structure through an optional key. AnnouncementDO keeps these in
 * AnnouncementOrganizationalStructures.
 */
using System;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Announcement
{
    public class AnnouncementOrganizationalStructureDO : BaseModel
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementDO Announcement { get; set; }

        public Guid? OrganizationalStructureId { get; set; }
        public OrganizationalStructure OrganizationalStructure { get; set; }
    }
}
