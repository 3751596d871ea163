/*
 * Records that a person confirmed an announcement. Both AnnouncementId and UserId are required,
 * and the User navigation is a Person.
 */
using System;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Announcement
{
    public class AnnouncementUserConfirmationDO : BaseModel
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementDO Announcement { get; set; }

        public Guid UserId { get; set; }
        public Person User { get; set; }
    }
}
