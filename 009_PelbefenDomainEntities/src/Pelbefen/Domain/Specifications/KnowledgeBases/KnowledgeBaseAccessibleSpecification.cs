/*
 * Builds an expression filter over knowledge bases from a list of access levels. Each non-empty
 * level yields one predicate and the predicates are OR-ed, so a knowledge base passes when any
 * level admits it.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.KnowledgeBases;

public class KnowledgeBaseAccessibleSpecification : Specification<KnowledgeBaseEF>
{
    private List<KnowledgeBaseDataAccessLevel> accessLevels;

    public KnowledgeBaseAccessibleSpecification(List<KnowledgeBaseDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<KnowledgeBaseEF, bool>> ToExpression()
    {
        Expression<Func<KnowledgeBaseEF, bool>> finalPredicate = null;

        // Levels for which IsEmpty is true are skipped; if none are left, the always-false
        // fallback at the end is returned.
        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<KnowledgeBaseEF, bool>> currentPredicate = asset => true;

            {
                KnowledgeBaseWithCategoriesDataAccessLevelParams level = accessLevel.KnowledgeBaseAccesslevel;

                // With null params the seed stays true, so this level alone admits every knowledge
                // base.
                if (level != null)
                {
                    currentPredicate = currentPredicate.And(x =>
                        level.AnyKnowledgeBase ||
                        level.AllowedKnowledgeBaseIds.Contains(x.Id));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        return finalPredicate ?? (asset => false);
    }
}
