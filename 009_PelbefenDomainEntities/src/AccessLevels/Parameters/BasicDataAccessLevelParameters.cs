namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Settings of a rule that is just a list of object ids plus an "all objects" switch.
/// </summary>
public class BasicDataAccessLevelParameters : DataAccessLevelParameters
{
    public bool AnyObject { get; set; }

    public List<Guid> AllowedObjectIds { get; set; } = [];
}
