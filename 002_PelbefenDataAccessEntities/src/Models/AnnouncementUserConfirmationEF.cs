/*
 * Confirmation row pairing one announcement with one person; both keys are required.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class AnnouncementUserConfirmationEF : HorizonEntityBase
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementEF Announcement { get; set; }

        public Guid UserId { get; set; }
        public PersonEF User { get; set; }
    }
}
