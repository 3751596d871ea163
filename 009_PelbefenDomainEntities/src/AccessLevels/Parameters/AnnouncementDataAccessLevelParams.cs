/*
 * Announcement access parameters that add a single AnyAnnouncement flag to the base type.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AnnouncementDataAccessLevelParams : DataAccessLevelParameters
{
    public bool AnyAnnouncement { get; set; }
}
