/*
 * Builds an expression filter over rule definitions from menu custom action access levels. It ORs
 * one predicate per non-empty level, so a rule definition passes if any level admits it.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.MenuCustomActions;

public class MenuCustomActionAccessibleSpecification(
    List<MenuCustomActionDataAccessLevel> accessLevels
) : Specification<RuleDefinitionEF>
{
    public override Expression<Func<RuleDefinitionEF, bool>> ToExpression()
    {
        Expression<Func<RuleDefinitionEF, bool>> finalPredicate = null;

        // An empty list, or one whose levels all report IsEmpty, ends in the always-false result,
        // so no rule definition matches.
        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<RuleDefinitionEF, bool>> currentPredicate = pr => true;

            {
                MenuCustomActionDataAccessLevelParams menuLevel = accessLevel.MenuCustomActionAccessLevel;

                // A level without params keeps the true seed and admits every rule definition.
                if (menuLevel != null)
                {
                    currentPredicate = currentPredicate.And(x =>
                        menuLevel.AnyRuleDefinitions ||
                        menuLevel.AllowedRuleDefinitions.Contains(x.Id));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        return finalPredicate ?? (pr => false);
    }
}
