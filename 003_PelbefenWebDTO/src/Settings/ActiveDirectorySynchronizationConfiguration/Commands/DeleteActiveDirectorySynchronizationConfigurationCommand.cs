/*
 * Requests deletion of a synchronization configuration with nothing beyond the base DeleteCommand.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class DeleteActiveDirectorySynchronizationConfigurationCommand : DeleteCommand
    {
    }
}
