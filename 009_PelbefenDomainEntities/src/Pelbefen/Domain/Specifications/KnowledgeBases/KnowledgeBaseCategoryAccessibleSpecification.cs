/*
 * Builds the expression for which KnowledgeBaseCategoryEF rows a user may see from knowledge-base
 * access levels. Each non-empty level adds one condition and the conditions are OR-ed, so a row
 * passes if any level admits it.
 */
namespace Pelbefen.Domain.Specifications.KnowledgeBases;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

public class KnowledgeBaseCategoryAccessibleSpecification : Specification<KnowledgeBaseCategoryEF>
{
    private List<KnowledgeBaseDataAccessLevel> accessLevels;

    public KnowledgeBaseCategoryAccessibleSpecification(List<KnowledgeBaseDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<KnowledgeBaseCategoryEF, bool>> ToExpression()
    {
        Expression<Func<KnowledgeBaseCategoryEF, bool>> main = null;
        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            // accessLevel 
            Expression<Func<KnowledgeBaseCategoryEF, bool>> current = asset => true;
            var level = accessLevel.KnowledgeBaseAccesslevel;
            // Without a KnowledgeBaseAccesslevel the condition stays true, and that level admits
            // every category.
            if (level != null)
            {
                // A row passes if all knowledge bases are allowed, if its own Id is listed, or if
                // AllKnowledgeBaseCategory is set and its KnowledgeBaseId is listed. && binds
                // tighter than ||, so the flag guards only the last check.
                current = current.And(x =>
                    level.AnyKnowledgeBase ||
                    level.AllowedKnowledgeBaseCategoryIds.Contains(x.Id) ||
                    level.AllKnowledgeBaseCategory && level.AllowedKnowledgeBaseIds.Contains(x.KnowledgeBaseId)
                );
            }

            // combine main condition
            if (main == null)
            {
                main = current;
            }
            else
            {
                main = main.Or(current);
            }
        }

        // No usable level leaves main null, which gives a filter that matches nothing.
        return main ?? (asset => false);
    }
}
