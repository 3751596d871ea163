/*
 * Restricts rule definitions to those granted by at least one non-empty
 * RuleDefinitionDataAccessLevel. Each level builds a condition that starts at true, and the
 * levels' conditions are joined with Or.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.RuleDefinitions;

public class RuleDefinitionAccessibleSpecification : Utilities.Specifications.Specification<RuleDefinitionEF>
{
    private readonly List<RuleDefinitionDataAccessLevel> accessLevels;

    public RuleDefinitionAccessibleSpecification(List<RuleDefinitionDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<RuleDefinitionEF, bool>> ToExpression()
    {
        Expression<Func<RuleDefinitionEF, bool>>? expression = null;
        foreach (var a in accessLevels.Where(x => !x.IsEmpty()))
        {
            // Because the condition starts at true, a level whose RuleDefinitionDataAccess is null
            // grants every rule definition.
            Expression<Func<RuleDefinitionEF, bool>> internalExpression = ci => true;

            var rdLevel = a.RuleDefinitionDataAccess;
            if (rdLevel != null)
            {
                // The lambda captures rdLevel, so AnyRuleDefinitions and AllowedRuleDefinitions
                // are read when the expression is evaluated, not when it is built.
                internalExpression = internalExpression.And(x =>
                rdLevel.AnyRuleDefinitions ||
                rdLevel.AllowedRuleDefinitions.Contains(x.Id)
                );
            }

            if (expression == null)
            {
                expression = internalExpression;
            }
            else
            {
                expression = expression.Or(internalExpression);
            }

        }

        // When there are no non-empty levels, the query matches nothing.
        if (expression == null)
        {
            return (ci => false);
        }
        return expression;
    }
}
