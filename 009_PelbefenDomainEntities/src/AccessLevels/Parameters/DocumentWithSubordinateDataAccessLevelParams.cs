namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Documents related to a subordinate of the user or of one of the user's groups. UserGroupIds
/// is filled from the user's groups when the level is built.
/// </summary>
public class DocumentWithSubordinateDataAccessLevelParams : DataAccessLevelParameters
{
    public bool SubordinateInDocument { get; set; }

    public List<Guid> UserGroupIds { get; set; } = [];
}
