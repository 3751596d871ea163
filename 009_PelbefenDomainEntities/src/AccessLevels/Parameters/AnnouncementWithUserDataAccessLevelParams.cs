/*
 * Announcement access parameters that add only the UserAsAuthor flag to the base type.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class AnnouncementWithUserDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserAsAuthor { get; set; }
}
