namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to organization types.
/// </summary>
public class OrganizationTypeDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// A flag to indicate that ANY organization type is allowed as the selecte value is only an artefact.
    /// </summary>
    public bool AnyOrganizationType { get; set; } = false;
    /// <summary>
    /// Collection of organization-types IDs allowed for access. 
    /// </summary>
    public List<Guid> AllowedOrganizationTypes { get; set; } = [];
}
