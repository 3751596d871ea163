/*
 * Base for setting groups that flatten themselves into ConfigurationDto key–value entries.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public abstract class ConfigurationModelDto : BaseDto {
	public abstract IEnumerable<ConfigurationDto> GetValues();
}
