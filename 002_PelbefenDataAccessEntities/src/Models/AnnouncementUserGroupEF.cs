/*
 * Join row linking one announcement, which is required, to an optional user group.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class AnnouncementUserGroupEF : HorizonEntityBase
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementEF Announcement { get; set; }

        public Guid? UserGroupId { get; set; }
        public UserGroupEF UserGroup { get; set; }
    }
}
