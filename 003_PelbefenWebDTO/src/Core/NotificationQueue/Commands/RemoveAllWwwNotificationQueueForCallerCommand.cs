/*
 * Empty request type that derives from Command rather than DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Commands
{
    public class RemoveAllWwwNotificationQueueForCallerCommand : Command
    {
    }
}
