using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Configurations;

/// Database entity for system-wide application configuration key-value pairs.
public class ConfigurationEF : SoftDeleteEntity
{
	/// User identity id for user-specific configurations.
	/// When the UserIdentityId is null, it represents a global configuration setting.
	public Guid? UserIdentityId { get; set; }

	/// Group identifier defining the configuration category.
	public EnumConfigurationGroup ECGroup { get; set; } = EnumConfigurationGroup.None;

	/// Unique key identifying the configuration option within its group.
	/// This must be unique for a given group + user scope; may represent a specific setting.
	[StringLength(255)]
	public String ECKey { get; set; } = EnumConfigurationKey.None.ToString();

	/// Specifies the expected data type of the configuration value.
	public EConfigurationType ECValueType { get; set; } = EConfigurationType.String;

	/// Navigation: parent configuration group that owns this value.
	public ConfigurationGroupEF? ConfigurationGroupEF { get; set; }

	/// Navigation: per-user override entries for this configuration value.
	public ICollection<ConfigurationOverrideEF>? ConfigurationOverrideEFs { get; set; }

	/// When true, the row was provisioned from an immutable JSON baseline and
	/// should not be edited at runtime.
	public Boolean IsSeed { get; set; }
}
