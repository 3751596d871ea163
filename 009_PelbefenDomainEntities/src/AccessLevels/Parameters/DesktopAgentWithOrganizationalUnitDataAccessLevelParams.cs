namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Desktop agents by the organizational unit of their asset; UserOrganizationalUnits adds the
/// user's own units.
/// </summary>
public class DesktopAgentWithOrganizationalUnitDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserOrganizationalUnits { get; set; }

    public bool AnyOrganizationalUnits { get; set; }

    public List<Guid> AllowedOrganizationalUnits { get; set; } = [];
}
