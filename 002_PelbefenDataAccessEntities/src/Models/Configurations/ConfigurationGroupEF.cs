using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Configurations;

/// Groups configuration values into logical categories (e.g., “UX”, “Email”, “Security”).
public class ConfigurationGroupEF : SoftDeleteEntity
{
	/// Gets or sets the category name.
	[StringLength(255)]
	public EnumConfigurationGroup Name { get; set; } = EnumConfigurationGroup.None;

	/// Gets or sets how configuration values using this group should behave.
	/// Determines whether the configuration is applied during normal operation, forced, etc.
	public EnumConfigurationGroupMode Mode { get; set; } = EnumConfigurationGroupMode.Applied;
}
