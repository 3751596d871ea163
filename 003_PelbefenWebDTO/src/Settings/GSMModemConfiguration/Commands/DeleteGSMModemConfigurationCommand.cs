/*
 * Request to delete a GSM modem configuration, adding no fields to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands
{
    public class DeleteGSMModemConfigurationCommand : DeleteCommand
    {
    }
}
