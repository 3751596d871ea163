/*
 * Announcement access parameters keyed by organizational unit: a MyOrganizationalUnits flag plus a
 * list of allowed unit ids that starts empty rather than null.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParams : DataAccessLevelParameters
{
    public bool MyOrganizationalUnits { get; set; }

    public List<Guid> AllowedOrganizationalUnits { get; set; } = new();
}
