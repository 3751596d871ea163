namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Relations connected to the user: through the user's own configuration items, through persons
/// of the listed organizational units, or one relation step away from the user's items. The
/// hierarchy contract maps onto the ConnectedToUserFromOrganizationalUnit names.
/// </summary>
public class ConfigurationItemRelationWithUserDataAccessLevelParams : DataAccessLevelParameters, IOrganizationalUnitHierarchyControllable
{
    public bool ConnectedToUser { get; set; }

    public bool ManagedByUser { get; set; }

    public List<Guid> ConnectedToUserFromOrganizationalUnits { get; set; } = [];

    public bool ConnectedToUserFromMyOrganizationalUnit { get; set; }

    public bool UseConnectedToUserFromOrganizationalUnitOnHierarchyLevel { get; set; }

    public int ConnectedToUserFromOrganizationalUnitOnHierarchyLevel { get; set; }

    public bool ConnectedToMeWithAnyRelationTypes { get; set; }

    public List<Guid> ConnectedToMeWithRelationTypes { get; set; } = [];

    List<Guid> IOrganizationalUnitHierarchyControllable.AllowedOrganizationalUnits { get => ConnectedToUserFromOrganizationalUnits; set => ConnectedToUserFromOrganizationalUnits = value; }

    bool IOrganizationalUnitHierarchyControllable.UseOrganizationalUnitHierarchyLevel { get => UseConnectedToUserFromOrganizationalUnitOnHierarchyLevel; set => UseConnectedToUserFromOrganizationalUnitOnHierarchyLevel = value; }

    int IOrganizationalUnitHierarchyControllable.OrganizationalUnitHierarchyLevel { get => ConnectedToUserFromOrganizationalUnitOnHierarchyLevel; set => ConnectedToUserFromOrganizationalUnitOnHierarchyLevel = value; }
}
