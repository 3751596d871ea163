namespace Pelbefen.DataAccess.Entities.Models.Configurations;

/// Database entity for per-user or per-group configuration overrides.
public class ConfigurationOverrideEF : SoftDeleteEntity
{
	/// Gets or sets the configuration entity identifier to which this override applies.
	public Guid ConfigurationEFId { get; set; }

	/// Optional user identity when configuration is user-specific.
	public Guid? UserIdentityId { get; set; }

	/// <summary>
	/// Optional role identifier for configurations linked to user role groups.
	/// </summary>
	public Guid? RoleId { get; set; }

	/// <summary>
	/// Priority of this override relative to others for the same configuration.
	/// </summary>
	public Int32 Priority { get; set; }

	/// Indicates whether this value should be applied as default to new users.
	public Boolean IsDefault { get; set; }

	/// Navigation: associated configuration definition.
	public ConfigurationEF ConfigurationEF { get; set; }
}
