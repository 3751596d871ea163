/*
 * Builds the expression that decides which KnowledgeBasePostEF rows a user may read, from a list
 * of knowledge-base access levels. Each non-empty level yields one condition made of AND-ed parts:
 * knowledge base and category assignment, post status, the user's role on the post, publication
 * state for non-agents, and user-group eligibility. The conditions from all levels are OR-ed, so a
 * post is visible if any level admits it, and an empty or all-empty list admits nothing.
 */
namespace Pelbefen.Domain.Specifications.KnowledgeBases;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

public class KnowledgeBasePostAccessibleSpecification : Specification<KnowledgeBasePostEF>
{
    private List<KnowledgeBaseDataAccessLevel> accessLevels;


    public KnowledgeBasePostAccessibleSpecification(List<KnowledgeBaseDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<KnowledgeBasePostEF, bool>> ToExpression()
    {
        Expression<Func<KnowledgeBasePostEF, bool>> result = null;
        foreach (var accessLevel in this.accessLevels.Where(x => !x.IsEmpty()))
        {
            // apply filtering
            Expression<Func<KnowledgeBasePostEF, bool>> condition = res => true;

            // Stays false unless a knowledge-base level is present, so without one the group
            // eligibility check is always applied.
            var ignoreEligibilityCheck = false;

            // kb assignment accesslevel
            if (accessLevel.KnowledgeBaseAccesslevel is var level && level != null)
            {
                ignoreEligibilityCheck = level.IgnoreEligibleUserConditionalGroups;
                // This reads as AnyKnowledgeBase OR (a relation to an allowed knowledge base AND
                // (AllKnowledgeBaseCategory OR a relation to an allowed category)). The two Any
                // calls are separate, so the knowledge base match and the category match may come
                // from different relation rows.
                condition = condition.And(x =>
                    (level.AnyKnowledgeBase || 
                     x.KnowledgeBasePostRelation.Any(y => level.AllowedKnowledgeBaseIds.Contains(y.KnowledgeBaseId.Value)) &&
                     (level.AllKnowledgeBaseCategory || x.KnowledgeBasePostRelation.Any(y => level.AllowedKnowledgeBaseCategoryIds.Contains(y.KnowledgeBaseCategoryId.Value))) )
                );
            }

            // kb status accesslevel
            if (accessLevel.KnowledgeBasePostWithStatusAccessLevel is var statusAccessLevel && statusAccessLevel != null)
            {
                // Posts without a Status pass only when AnyKnowledgeBaseStatus is set.
                condition = condition.And(x =>
                    statusAccessLevel.AnyKnowledgeBaseStatus ||
                    (x.Status.HasValue && statusAccessLevel.AllowedKnowledgeBaseStatuses.Contains(x.Status.Value))
                );
            }

            // Defaults to false, so without a user level no role match grants access.
            Expression<Func<KnowledgeBasePostEF, bool>> userCondition = x => false;
            if (accessLevel.KnowledgeBasePostWithUserAccessLevel is var userAccessLevel && userAccessLevel != null)
            {
                // The user matches as author or last author, or through a relation row whose
                // context id is the contributor, reviewer or editor id from the context set and
                // whose PersonId is the user. Each role counts only when its flag is set.
                userCondition = x =>
                    userAccessLevel.UserAsAuthor && (x.AuthorId == accessLevel.UserId || x.LastAuthorId == accessLevel.UserId) ||
                    userAccessLevel.UserAsContributor && x.KnowledgeBasePostRelation.Any(r => 
                        r.KnowledgeBasePostRelationContextId == userAccessLevel.KnowledgeBasePostRelationContextSet.ContributorRelationContextId &&
                        r.PersonId == accessLevel.UserId) ||
                    
                    userAccessLevel.UserAsReviewer && x.KnowledgeBasePostRelation.Any(r =>
                        r.KnowledgeBasePostRelationContextId == userAccessLevel.KnowledgeBasePostRelationContextSet.ReviewerRelationContextId &&
                        r.PersonId == accessLevel.UserId) ||

                    userAccessLevel.UserAsEditor && x.KnowledgeBasePostRelation.Any(r =>
                        r.KnowledgeBasePostRelationContextId == userAccessLevel.KnowledgeBasePostRelationContextSet.EditorRelationContextId &&
                        r.PersonId == accessLevel.UserId);
            }

            // Non-agents see published posts, plus any post where they hold one of the enabled
            // roles.
            if (!accessLevel.UserIsAgent)
            {
                Expression<Func<KnowledgeBasePostEF, bool>> notDraftAndCompleted = x => x.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Published;
                notDraftAndCompleted = notDraftAndCompleted.Or(userCondition);
                condition = condition.And(notDraftAndCompleted);
            }
            else if (accessLevel.KnowledgeBasePostWithUserAccessLevel != null)
            {
                // An agent with a user level must hold one of its roles; an agent without one gets
                // no restriction from this step.
                condition = condition.And(userCondition);
            }

            // finally, check, if the post is not explicit restricted by a user group
            if (!ignoreEligibilityCheck)
            {
                // Authors and last authors always pass; a post with no eligible groups is open to
                // all; otherwise the user must share at least one group with the post.
                condition = condition.And(x =>
                    (x.AuthorId == accessLevel.UserId || x.LastAuthorId == accessLevel.UserId) || // author and last author is always allowed
                    !x.EligibleUserConditionalGroups.Any() || // if no group is defined, everyone is allowed
                    x.EligibleUserConditionalGroups.Any(y => accessLevel.UserConditionalGroups.Contains(y.UserConditionalGroupId)) // if any/also one group is allowed
                );
            }

            // The first level's condition starts the result, and each later level is OR-ed onto
            // it.
            result = result == null ? condition : result.Or(condition);
        }

        return result ?? (res => false);
    }
}
