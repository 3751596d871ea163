namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to issues by reporter organizational unit.
/// </summary>
public class IssueWithReporterOrganizationalUnitDataAccessLevelParams: DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{
    /// <summary>
    /// Adds the current user's own organizational units to the allowed ones.
    /// </summary>
    public bool MyOrganizationalUnits { get; set; }
    /// <summary>
    /// When <see langword="true"/>, resolves hierarchy level using <see cref="OrganizationalUnitHierarchyLevel"/>; otherwise the raw organizational unit ids are treated as final hierarchy levels.
    /// </summary>
    public bool UseOrganizationalUnitHierarchyLevel { get; set; }
    
    /// <summary>
    /// Additional hierarchy depth levels to include when computing issue reporter access from <see cref="AllowedOrganizationalUnits"/>.
    /// </summary>
    public int OrganizationalUnitHierarchyLevel { get; set; }
    
    /// <summary>
    /// Allowed organizational unit ids.
    /// </summary>
    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
}
