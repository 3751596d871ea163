namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Relations by relation type.
/// </summary>
public class ConfigurationItemRelationWithTypeDataAccessLevelParams : DataAccessLevelParameters
{
    public List<Guid> AllowedRelationTypes { get; set; } = [];

    public bool AnyRelationType { get; set; }
}
