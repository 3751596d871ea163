namespace Pelbefen.Domain.Entities.AccessLevels.Levels;
/// <summary>
/// User access level for announcements, including announcement author-organization and user-relation access rules.
/// </summary>
public class AnnouncementDataAccessLevel : DataAccessLevel
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AnnouncementDataAccessLevel"/> class.
    /// </summary>
    /// <param name="userId">The identifier of the target user whose access is evaluated.</param>
    public AnnouncementDataAccessLevel(Guid userId): base(userId)
    {
    }

    /// <summary>
    /// Gets or sets announcement target access rule parameters.
    /// </summary>
    public Parameters.AnnouncementDataAccessLevelParams? AnnouncementAccessLevel { get; set; }

    /// <summary>
    /// Gets or sets announcement author organizational unit hierarchy access rule parameters.
    /// </summary>
    public Parameters.AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParams? AnnouncementWithAuthorOrganizationalUnitDataAccessLevel { get; set; }

    /// <summary>
    /// Gets or sets announcement user-relation access rule parameters.
    /// </summary>
    public Parameters.AnnouncementWithUserDataAccessLevelParams? AnnouncementWithUserDataAccessLevel { get; set; }

    /// <summary>
    /// Returns data access level types implemented by announcement data access levels.
    /// </summary>
    /// <returns>A list of supported announcement data access level types.</returns>
    public static List<Pelbefen.Shared.DataAccessLevelType> GetAccessLevelTypes() => new()
        {
            Shared.DataAccessLevelType.AnnouncementDataAccessLevel,
            Shared.DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel,
            Shared.DataAccessLevelType.AnnouncementWithUserDataAccessLevel
        };

    /// <summary>
    /// Determines whether this access level has no announcement-specific rules.
    /// </summary>
    /// <returns><see langword="true"/> when no announcement-specific rules are configured; otherwise, <see langword="false"/>.</returns>
    public override bool IsEmpty()
    {
        // Emptiness checks only for null parameter objects. A present parameter set with every
        // option off still makes this level non-empty, because the inner IsEmpty methods are not
        // called.
        return this.AnnouncementAccessLevel == null &&
               this.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel == null &&
               this.AnnouncementWithUserDataAccessLevel == null;
    }
}
