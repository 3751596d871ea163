/*
 * Holds an organization rule for people: flags for any and own organization plus allowed
 * organization ids.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
public class PersonWithOrganizationDataAccessLevelParams : DataAccessLevelParameters
{
    public bool AnyOrganization { get; set; } = false;
    public bool MyOrganization { get; set; } = false;
    public List<Guid> AllowedOrganizations { get; set; } = [];
}
