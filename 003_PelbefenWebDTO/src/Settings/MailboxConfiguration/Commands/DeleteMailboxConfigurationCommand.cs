/*
 * Request to delete a mailbox configuration, adding no fields to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands
{
    public class DeleteMailboxConfigurationCommand : DeleteCommand
    {
    }
}
