/*
 * Create command carrying configuration entries; Values is null unless the sender sets it.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Configuration.Commands
{
    public class CreateConfigurationCommand : CreateCommand
    {
        public List<ConfigurationDto> Values { get; set; }
    }
}
