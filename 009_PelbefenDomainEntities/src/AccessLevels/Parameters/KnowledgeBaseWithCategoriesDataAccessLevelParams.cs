namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
using System;

/// <summary>
/// Params describing access to Knowledge Base module.
/// </summary>
public class KnowledgeBaseWithCategoriesDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// Allowed knowledge base ids.
    /// </summary>
    public List<Guid> AllowedKnowledgeBaseIds { get; set; } = [];

    /// <summary>
    /// Allowed knowledge base category ids.
    /// </summary>
    public List<Guid> AllowedKnowledgeBaseCategoryIds { get; set; } = [];
    
    /// <summary>
    /// Allows access to any knowledge base.
    /// </summary>
    public bool AnyKnowledgeBase { get; set; }

    /// <summary>
    /// Allows access to any knowledge base category.
    /// </summary>
    public bool AllKnowledgeBaseCategory { get; set; }
    
    /// <summary>
    /// Indicates whether eligible user matching should ignore conditional access rights whose rule conditions come from user groups.
    /// </summary>
    public bool IgnoreEligibleUserConditionalGroups { get; set; }
}
