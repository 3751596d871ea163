namespace Pelbefen.Web.API.Helpers;

/// <summary>
/// Represents user’s current authorization state.
/// </summary>
public sealed record UserAuthorization(
    bool IsActive,
    IReadOnlySet<Guid> RoleIds,
    IReadOnlySet<int> PermissionCodes,
    bool IsAgent)
{
    /// <summary>
    /// Names are kept apart from RoleIds and default to empty when not set.
    /// </summary>
    public IReadOnlyList<string> RoleNames { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Empty (deny-all) value for non-authenticated or banned users.
    /// </summary>
    public static readonly UserAuthorization Inactive = new(
        IsActive: false,
        RoleIds: new HashSet<Guid>(),
        PermissionCodes: new HashSet<int>(),
        IsAgent: false
    );
}
