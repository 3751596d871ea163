/*
 * Update request that adds one integer status value to UpdateCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Commands
{
    public class UpdateNotificationQueueEntryStatusCommand : UpdateCommand
    {
        public int NotificationStatus { get; set; }
    }
}
