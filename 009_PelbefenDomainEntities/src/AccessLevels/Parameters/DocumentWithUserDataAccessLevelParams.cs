namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Document params that allow access to documents owned by specific users.
/// </summary>
public class DocumentWithUserDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to documents where the specified user is the document owner.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Name = "Connected to user")]
    public bool ConnectedToUser { get; set; } = false;

    /// <summary>
    /// Allows access to documents where the specified user is recorded as author.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Name = "Connected to user as author")]
    public bool ConnectedToUserAsAuthor { get; set; } = false;

    /// <summary>
    /// Indicates whether all user-based flags are disabled.
    /// </summary>
    /// <returns><see langword="true"/> when no user-based document access is enabled; otherwise, <see langword="false"/>.</returns>
    public bool IsEmpty() => !ConnectedToUser && !ConnectedToUserAsAuthor;
}
