namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

using Pelbefen.Shared;

/// <summary>
/// Params describing access to Knowledge Base posts based on publish status.
/// </summary>
public class KnowledgeBasePostWithStatusDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allowed Knowledge Base post publish statuses.
    /// </summary>
    public List<EKnowledgeBasePostStatus> AllowedKnowledgeBaseStatuses { get; set; } = [];

    /// <summary>
    /// Allows access to posts with any status.
    /// </summary>
    public bool AnyKnowledgeBaseStatus { get; set; }

    /// <summary>
    /// Indicates whether any status-based access users are defined.
    /// </summary>
    /// <returns><see langword="true"/> when there are no status access users defined; otherwise, <see langword="false"/>.</returns>
    public bool IsEmpty() => !AllowedKnowledgeBaseStatuses.Any() && !AnyKnowledgeBaseStatus;
}
