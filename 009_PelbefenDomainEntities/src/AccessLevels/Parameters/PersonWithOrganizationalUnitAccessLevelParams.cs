namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to people by organizational unit.
/// </summary>
public class PersonWithOrganizationalUnitAccessLevelParams: DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{
    /// <summary>
    /// Includes the current user's own organizational unit. The explicit interface members map
    /// directly onto the two hierarchy properties here.
    /// </summary>
    public bool MyOrganizationalUnit { get; set; } = false;
    /// <summary>
    /// When <see langword="true"/>, resolves hierarchy level using <see cref="OrganizationalUnitHierarchyLevel"/>; otherwise the raw organizational unit ids are treated as final hierarchy levels.
    /// </summary>
    public bool UseOrganizationalUnitHierarchyLevel { get; set; }
    
    /// <summary>
    /// Additional hierarchy depth levels to include when computing employee access from <see cref="AllowedOrganizationalUnits"/>.
    /// </summary>
    public int OrganizationalUnitHierarchyLevel { get; set; }
    /// <summary>
    /// Organizational unit ids from which hierarchy expansion starts when enabled.
    /// </summary>
    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
}
