/*
 * Holds the allowed configuration item type ids and an any-type flag, read from a level's JSON
 * settings.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Configuration items by type.
/// </summary>
public class ConfigurationItemWithTypeDataAccessLevelParams : DataAccessLevelParameters
{
    public List<Guid> AllowedConfigurationItemTypes { get; set; } = [];

    public bool AnyConfigurationItemType { get; set; }
}
