namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to reports by author organizational unit.
/// </summary>
public class ReportWithAuthorOrganizationalUnitDataAccessLevelParams : DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{
    /// <summary>
    /// Includes the current user's own organizational units as report author units.
    /// </summary>
    public bool MyOrganizationalUnits { get; set; }
    /// <summary>
    /// When <see langword="true"/>, resolves hierarchy level using <see cref="OrganizationalUnitHierarchyLevel"/>; otherwise the raw organizational unit ids are treated as final hierarchy levels.
    /// </summary>
    public bool UseOrganizationalUnitHierarchyLevel { get; set; }
    
    /// <summary>
    /// Additional hierarchy depth levels to include when computing report author access from <see cref="AllowedOrganizationalUnits"/>.
    /// </summary>
    public int OrganizationalUnitHierarchyLevel { get; set; }
    /// <summary>
    /// Organizational unit ids from which hierarchy expansion starts when enabled.
    /// </summary>
    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
}
