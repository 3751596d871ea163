namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Configuration item types the user may work with. Both id lists grant their types.
/// </summary>
public class ConfigurationItemTypeDataAccessLevelParams : DataAccessLevelParameters
{
    public bool AnyConfigurationItemType { get; set; }

    public List<Guid> AllowedConfigurationItemTypes { get; set; } = [];

    public List<Guid> ConfigurationItemTypes { get; set; } = [];
}
