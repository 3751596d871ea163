/*
 * Query that pairs a person's Guid with an announcement's Guid to look up a pending confirmation.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Queries
{
    public class GetHasPendingConfirmationQuery : BaseQuery
    {
        public Guid PersonId { get; set; }
        public Guid AnnouncementId { get; set; }
    }
}
