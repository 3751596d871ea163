namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to organizational structures.
/// </summary>
public class OrganizationalStructureDataAccessLevelParams : DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{

    /// <summary>
    /// Allows access to organizational structures connected to the current user organizational units.
    /// </summary>
    public bool MyOrganizationalUnits { get; set; } = false;

    /// <summary>
    /// Allows access to any organizational structure when no explicit organizational unit is selected.
    /// </summary>
    public bool AnyOrganizationalUnit { get; set; } = false;

    /// <summary>
    /// Specific organizational structures ids allowed by this access level.
    /// </summary>
    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];

    /// <summary>
    /// When <see langword="true"/>, resolves hierarchy level using <see cref="OrganizationalStructureHierarchyLevel"/>; otherwise the raw organizational unit ids are treated as final hierarchy levels.
    /// </summary>
    public bool UseOrganizationalStructureHierarchyLevel { get; set; }

    /// <summary>
    /// Explicit interface mapping, so shared hierarchy code reads and writes the structure-specific
    /// flag through the common name.
    /// </summary>
    bool IOrganizationalUnitHierarchyControllable.UseOrganizationalUnitHierarchyLevel 
    { 
        get => this.UseOrganizationalStructureHierarchyLevel; 
        set => this.UseOrganizationalStructureHierarchyLevel = value; 
    }

    /// <summary>
    /// Additional hierarchy depth levels to include when computing organizational structure access from <see cref="AllowedOrganizationalUnits"/>.
    /// </summary>
    public int OrganizationalStructureHierarchyLevel { get; set; }

    /// <summary>
    /// Maps the interface's depth to OrganizationalStructureHierarchyLevel. Both names refer to one
    /// stored value.
    /// </summary>
    int IOrganizationalUnitHierarchyControllable.OrganizationalUnitHierarchyLevel 
    { 
        get => this.OrganizationalStructureHierarchyLevel; 
        set => this.OrganizationalStructureHierarchyLevel = value; 
    }

    /// <summary>
    /// Indicates whether all organizational-structure access users are disabled.
    /// </summary>
    /// <returns><see langword="true"/> when no access users are defined; otherwise, <see langword="false"/>.</returns>
    public new bool IsEmpty()=> !MyOrganizationalUnits 
        && !AnyOrganizationalUnit 
        && (this.AllowedOrganizationalUnits is null || !this.AllowedOrganizationalUnits.Any()) 
        && !UseOrganizationalStructureHierarchyLevel; 
}
