namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Relations where either configuration item belongs to a subordinate of the user or of one of
/// the user's groups. UserGroupIds is filled from the user's groups when the level is built.
/// </summary>
public class ConfigurationItemRelationWithSubordinateDataAccessLevelParams : DataAccessLevelParameters
{
    public bool SubordinateInRelatedCI { get; set; }

    public List<Guid> UserGroupIds { get; set; } = [];
}
