/*
 * Delete request with no added members; its whole payload comes from DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Commands
{
    public class RemoveNotificationQueueCommand : DeleteCommand
    {
    }
}
