/*
 * Asset access parameters by organizational structure that also implement
 * IOrganizationalUnitHierarchyControllable. The three explicit interface members are aliases for
 * this class's own structure-named properties, so code written against the interface reads and
 * writes the same values as code using the class directly. The remaining flags, such as
 * WithoutOrganizationalStructure, are plain properties.
 */
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AssetWithOrganizationalStructureDataAccessLevelParams : DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{
    /// <summary>
    /// Setting through the interface replaces AllowedOrganizationalStructures itself, so afterwards
    /// both names refer to the list that was assigned.
    /// </summary>
    List<Guid> IOrganizationalUnitHierarchyControllable.AllowedOrganizationalUnits { get => AllowedOrganizationalStructures; set => AllowedOrganizationalStructures = value; }

    public bool MyOrganizationalStructure { get; set; }

    public bool ManagedOrganizationalStructures { get; set; }

    public bool UseOrganizationalStructureHierarchyLevel { get; set; }

    bool IOrganizationalUnitHierarchyControllable.UseOrganizationalUnitHierarchyLevel { get => UseOrganizationalStructureHierarchyLevel; set => UseOrganizationalStructureHierarchyLevel = value; }

    public int OrganizationalStructureHierarchyLevel { get; set; }

    int IOrganizationalUnitHierarchyControllable.OrganizationalUnitHierarchyLevel { get => OrganizationalStructureHierarchyLevel; set => OrganizationalStructureHierarchyLevel = value; }

    public bool WithoutOrganizationalStructure { get; set; }

    public List<Guid> AllowedOrganizationalStructures { get; set; } = new();
}
