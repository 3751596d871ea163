/*
 * Builds an expression filter over protocol relations from access levels, combining predicates
 * with LinqKit's expression extensions so that a relation passes if any non-empty level admits it.
 */
using LinqKit;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.Protocols;

public class ProtocolAccessibleSpecification(
    List<ProtocolDataAccessLevel> accessLevels
) : Specification<ProtocolRelationEF>
{
    public override Expression<Func<ProtocolRelationEF, bool>> ToExpression()
    {
        Expression<Func<ProtocolRelationEF, bool>> finalPredicate = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<ProtocolRelationEF, bool>> currentPredicate = ci => true;

            {
                ProtocolDataAccessLevelParams protocolLevel = accessLevel.ProtocolAccessLevel;

                if (protocolLevel != null)
                {
                    // Relations are matched by their PersonId. A relation with no PersonId passes
                    // only when AnyProtocol is set, and one with PersonId p passes when p is in
                    // AllowedPersonIds.
                    currentPredicate = currentPredicate.And(x =>
                        protocolLevel.AnyProtocol ||
                        (x.PersonId.HasValue && protocolLevel.AllowedPersonIds.Contains(x.PersonId.Value)));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        // If there is no non-empty level, the filter matches nothing.
        return finalPredicate ?? (ci => false);
    }
}
