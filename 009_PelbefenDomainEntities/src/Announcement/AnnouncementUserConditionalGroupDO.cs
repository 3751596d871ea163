/*
 * Join row that ties an announcement, through a required AnnouncementId, to a user conditional
 * group through an optional key. AnnouncementDO keeps these in AnnouncementUserConditionalGroups.
 */
using System;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Announcement
{
    public class AnnouncementUserConditionalGroupDO : BaseModel
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementDO Announcement { get; set; }

        public Guid? UserConditionalGroupId { get; set; }
        public UserConditionalGroup UserConditionalGroup { get; set; }
    }
}
