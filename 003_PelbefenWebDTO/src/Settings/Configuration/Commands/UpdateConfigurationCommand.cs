/*
 * Update command with optional template and group ids; Values starts as an empty list rather than
 * null, unlike the create command.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Configuration.Commands
{
    public class UpdateConfigurationCommand : UpdateCommand
    {
        public Guid? ConfigurationTemplateId { get; set; }
        public Guid? ConfigurationGroupId { get; set; }
        public List<ConfigurationDto> Values { get; set; } = new List<ConfigurationDto>();
    }
}
