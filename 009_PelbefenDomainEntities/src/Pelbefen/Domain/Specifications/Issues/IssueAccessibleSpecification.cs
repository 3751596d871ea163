/*
 * Holds the inputs of an access filter over IssueEF rows: the access levels, three relation
 * context ids, an agent flag, the user's group ids and two opt-in switches. The constructor copies
 * each argument into a readonly field without any check, so a null list is stored as null.
 * ManagerSubordinates is not set by the constructor and stays null until a caller assigns it.
 */
namespace Pelbefen.Domain.Specifications.Issues;

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

public partial class IssueAccessibleSpecification : Specification<IssueEF>
{
    private readonly List<IssueDataAccessLevel> accessLevels;

    private readonly Guid assigneeRelationContextId;

    private readonly Guid observerRelationContextId;

    private readonly Guid observerGroupRelationContextId;

    private readonly bool isAgent;

    /// <summary>
    /// Stored as passed, so the caller keeps a reference to the same list.
    /// </summary>
    private readonly List<Guid> userGroupIds;
    private readonly bool useNewIssueUserAccessLevel;
    private readonly bool useNewIssueCategoryUserAccessLevel;

    /// <summary>
    /// Gets or sets the manager subordinates mapping.
    /// </summary>
    public Dictionary<Guid, List<Guid>> ManagerSubordinates { get; set; }

    /// <summary>
    /// The two trailing flags default to false, so callers that leave them out get false.
    /// </summary>
    public IssueAccessibleSpecification(
        List<IssueDataAccessLevel> accessLevels,
        Guid assigneeRelationContextId,
        Guid observerRelationContextId,
        Guid observerGroupRelationContextId,
        bool isAgent,
        List<Guid> userGroupIds,
        bool useNewIssueUserAccessLevel = false,
        bool useNewIssueCategoryUserAccessLevel = false)
    {
        this.accessLevels = accessLevels;
        this.assigneeRelationContextId = assigneeRelationContextId;
        this.observerRelationContextId = observerRelationContextId;
        this.observerGroupRelationContextId = observerGroupRelationContextId;
        this.isAgent = isAgent;
        this.userGroupIds = userGroupIds;
        this.useNewIssueUserAccessLevel = useNewIssueUserAccessLevel;
        this.useNewIssueCategoryUserAccessLevel = useNewIssueCategoryUserAccessLevel;
    }
}
