/*
 * Join row linking one announcement, which is required, to an optional conditional user group.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class AnnouncementUserConditionalGroupEF : HorizonEntityBase
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementEF Announcement { get; set; }

        public Guid? UserConditionalGroupId { get; set; }
        public UserConditionalGroupEF UserConditionalGroup { get; set; }
    }
}
