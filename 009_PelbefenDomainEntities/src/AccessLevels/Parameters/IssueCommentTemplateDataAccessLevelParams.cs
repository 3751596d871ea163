namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to issue comment templates.
/// </summary>
public class IssueCommentTemplateDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to comment templates owned by the current user.
    /// </summary>
    public bool MyTeplates { get; set; }
    /// <summary>
    /// Allows access to all comment templates in scope.
    /// </summary>
    public bool AnyTemplate { get; set; }

    /// <summary>
    /// Specific comment template IDs allowed by this access level.
    /// </summary>
    public List<Guid> AllowedTemplateIds { get; set; } = [];
}
