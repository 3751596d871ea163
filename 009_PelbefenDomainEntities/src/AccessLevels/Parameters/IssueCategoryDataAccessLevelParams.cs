namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to Knowledge Base issue categories.
/// </summary>
public class IssueCategoryDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// When true, access covers every issue category, whatever AllowedIssueCategories holds.
    /// </summary>
    public bool AnyIssueCategory { get; set; }
    /// <summary>
    /// Allowed issue category ids.
    /// </summary>
    public List<Guid> AllowedIssueCategories { get; set; } = [];
}
