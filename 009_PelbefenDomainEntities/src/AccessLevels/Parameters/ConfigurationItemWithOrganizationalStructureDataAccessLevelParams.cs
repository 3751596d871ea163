namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Configuration items by organizational structure. The hierarchy contract maps onto the
/// OrganizationalStructure names, so both names read and write the same storage.
/// </summary>
public class ConfigurationItemWithOrganizationalStructureDataAccessLevelParams : DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{
    public List<Guid> AllowedOrganizationalStructures { get; set; } = [];

    public bool MyOrganizationalStructure { get; set; }

    public bool ManagedOrganizationalStructures { get; set; }

    public bool UseOrganizationalStructureHierarchyLevel { get; set; }

    public int OrganizationalStructureHierarchyLevel { get; set; }

    List<Guid> IOrganizationalUnitHierarchyControllable.AllowedOrganizationalUnits { get => AllowedOrganizationalStructures; set => AllowedOrganizationalStructures = value; }

    bool IOrganizationalUnitHierarchyControllable.UseOrganizationalUnitHierarchyLevel { get => UseOrganizationalStructureHierarchyLevel; set => UseOrganizationalStructureHierarchyLevel = value; }

    int IOrganizationalUnitHierarchyControllable.OrganizationalUnitHierarchyLevel { get => OrganizationalStructureHierarchyLevel; set => OrganizationalStructureHierarchyLevel = value; }
}
