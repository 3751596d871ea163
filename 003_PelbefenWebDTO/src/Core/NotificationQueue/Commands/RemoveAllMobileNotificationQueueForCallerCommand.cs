/*
 * Delete request that adds no members, so all its data comes from DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Commands
{
    public class RemoveAllMobileNotificationQueueForCallerCommand : DeleteCommand
    {
    }
}
