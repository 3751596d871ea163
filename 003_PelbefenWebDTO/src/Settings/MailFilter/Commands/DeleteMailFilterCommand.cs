/*
 * Request to delete a mail filter, adding no fields to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.MailFilter.Commands
{
    public class DeleteMailFilterCommand : DeleteCommand
    {
    }
}
