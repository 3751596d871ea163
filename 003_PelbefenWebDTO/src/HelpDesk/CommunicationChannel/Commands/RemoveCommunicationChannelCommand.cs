/*
 * Delete command for a channel that adds no members to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands
{
    public class RemoveCommunicationChannelCommand: DeleteCommand
    {
    }
}
