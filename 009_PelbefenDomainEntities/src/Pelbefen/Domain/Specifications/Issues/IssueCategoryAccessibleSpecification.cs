/*
 * Builds the expression for which IssueCategoryEF rows a set of access levels may see, reducing it
 * to a constant false, a constant true or a check against a list of Ids.
 */
namespace Pelbefen.Domain.Specifications.Issues;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

public class IssueCategoryAccessibleSpecification : Specification<IssueCategoryEF>
{
    private List<IssueCategoryDataAccessLevel> accessLevels;

    public IssueCategoryAccessibleSpecification(List<IssueCategoryDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<IssueCategoryEF, bool>> ToExpression()
    {
        var usableLevels = this.accessLevels
            .Where(x => !x.IsEmpty())
            .ToList();

        if (!usableLevels.Any()) return (asset => false);

        // A usable level with no category part, or with AnyIssueCategory set, grants every
        // category, so one such level overrides all the others.
        if (usableLevels.Any(x => x.IssueCategoryAccessLevel == null || 
                                  x.IssueCategoryAccessLevel.AnyIssueCategory)
        ) return asset => true;

        // Past the check above, every level has a category part; ids from all levels are merged
        // without duplicates, e.g. {A,B} and {B,C} give {A,B,C}.
        var allowedIds = usableLevels
            .SelectMany(x => x.IssueCategoryAccessLevel.AllowedIssueCategories ?? Enumerable.Empty<Guid>())
            .Distinct()
            .ToList();

        // Levels that list no categories leave the list empty, and the result matches nothing.
        if (!allowedIds.Any()) return (asset => false);

        return x => allowedIds.Contains(x.Id);
    }
}
