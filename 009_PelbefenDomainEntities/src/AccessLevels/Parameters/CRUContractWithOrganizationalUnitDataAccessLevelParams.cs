namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// CRU contracts by organizational unit; UserOrganizationalUnits adds the user's own units.
/// </summary>
public class CRUContractWithOrganizationalUnitDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserOrganizationalUnits { get; set; }

    public bool AnyOrganizationalUnits { get; set; }

    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
}
