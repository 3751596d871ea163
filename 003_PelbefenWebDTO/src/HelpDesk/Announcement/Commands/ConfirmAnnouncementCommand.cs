/*
 * Command that carries only the Guid of the announcement to confirm.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Announcement.Commands
{
    public class ConfirmAnnouncementCommand : Command
    {
        public Guid AnnouncementId { get; set; }
    }
}
