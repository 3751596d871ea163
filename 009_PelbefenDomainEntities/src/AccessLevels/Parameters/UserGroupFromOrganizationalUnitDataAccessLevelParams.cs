namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to user groups scoped by organizational unit.
/// </summary>
public class UserGroupFromOrganizationalUnitDataAccessLevelParams : DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{
    /// <summary>
    /// Allows access to user groups connected to the current user organizational unit.
    /// </summary>
    public bool MyOrganizationalUnits { get; set; }
    /// <summary>
    /// When <see langword="true"/>, resolves hierarchy level using <see cref="OrganizationalUnitHierarchyLevel"/>; otherwise the raw organizational unit ids are treated as final hierarchy levels.
    /// </summary>
    public bool UseOrganizationalUnitHierarchyLevel { get; set; }
    
    /// <summary>
    /// Additional hierarchy depth levels to include when computing user group access from <see cref="AllowedOrganizationalUnits"/>.
    /// </summary>
    public int OrganizationalUnitHierarchyLevel { get; set; }
    /// <summary>
    /// Allowed organizational unit ids.
    /// </summary>
    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
}
