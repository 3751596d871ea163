namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

using Pelbefen.Domain.Entities.HelpDesk;

/// <summary>
/// Params describing access to Knowledge Base posts related to the selected user in a role that they can be linked with.
/// </summary>
public class KnowledgeBasePostWithUserDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// Allows access to posts where the specified user is author.
    /// </summary>
    public bool UserAsAuthor { get; set; } = false;
    /// <summary>
    /// Allows access to posts where the specified user is contributor.
    /// </summary>
    public bool UserAsContributor { get; set; } = false;
    /// <summary>
    /// Allows access to posts where the specified user is reviewer.
    /// </summary>
    public bool UserAsReviewer { get; set; } = false;
    /// <summary>
    /// Allows access to posts where the specified user is editor.
    /// </summary>
    public bool UserAsEditor { get; set; } = false;
    /// <summary>
    /// Knowledge Base post relation filter context set.
    /// </summary>
    public KnowledgeBasePostRelationContextSet KnowledgeBasePostRelationContextSet { get; set; }
    /// <summary>
    /// Indicates whether all user-based flags are disabled.
    /// </summary>
    /// <returns><see langword="true"/> when no user-based post access is enabled; otherwise, <see langword="false"/>.</returns>
    public bool IsEmpty() => !UserAsAuthor && !UserAsContributor && !UserAsReviewer && !UserAsEditor;
}
