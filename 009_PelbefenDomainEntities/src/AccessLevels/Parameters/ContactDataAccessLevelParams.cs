namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Any contact, or contacts of the organizations in AllowedOrganizations, which is filled with
/// the user's organizations when MyOrganizationContacts is set.
/// </summary>
public class ContactDataAccessLevelParams : DataAccessLevelParameters
{
    public bool AnyContact { get; set; }

    public bool MyOrganizationContacts { get; set; }

    public List<Guid> AllowedOrganizations { get; set; } = [];
}
