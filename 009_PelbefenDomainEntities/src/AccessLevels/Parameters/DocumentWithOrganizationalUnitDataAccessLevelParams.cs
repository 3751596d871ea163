namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Documents by organizational unit; UserOrganizationalUnits adds the user's own units.
/// </summary>
public class DocumentWithOrganizationalUnitDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserOrganizationalUnits { get; set; }

    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
}
