/*
 * Delete command that names a configuration by Key and group; both may be null.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Configuration.Commands
{
    public class DeleteConfigurationCommand : DeleteCommand
    {
        public string? Key { get; set; }
        public Guid? ConfigurationGroupId { get; set; }
    }
}
