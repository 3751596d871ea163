/*
 * Requests deletion of a configuration group with only the base DeleteCommand members.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class DeleteConfigurationGroupCommand : DeleteCommand
    {
    }
}
