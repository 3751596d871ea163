/*
 * Join row that ties an announcement, through a required AnnouncementId, to a user group through
 * an optional key. It is collected in AnnouncementUserGroups.
 */
using System;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Announcement
{
    public class AnnouncementUserGroupDO : BaseModel
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementDO Announcement { get; set; }

        public Guid? UserGroupId { get; set; }
        public UserGroup UserGroup { get; set; }
    }
}
