/*
 * Request to delete a network scan configuration, adding no fields to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands
{
    public class DeleteNetworkScanConfigurationCommand : DeleteCommand
    {
    }
}
