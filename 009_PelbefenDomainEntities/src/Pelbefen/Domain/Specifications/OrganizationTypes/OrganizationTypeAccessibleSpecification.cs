/*
 * Turns organization type access levels into one expression filter over organization types. Each
 * non-empty level gives an AnyOrganizationType-or-allowed-Id test, and the tests are OR-ed
 * together.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.OrganizationTypes;

public class OrganizationTypeAccessibleSpecification(
    List<OrganizationTypeDataAccessLevel> accessLevels
) : Specification<OrganizationTypeEF>
{
    public override Expression<Func<OrganizationTypeEF, bool>> ToExpression()
    {
        Expression<Func<OrganizationTypeEF, bool>> finalPredicate = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<OrganizationTypeEF, bool>> currentPredicate = ci => true;

            {
                OrganizationTypeDataAccessLevelParams typeLevel = accessLevel.OrganizationTypeAccessLevel;

                if (typeLevel != null)
                {
                    // Example: levels {AnyOrganizationType=false, allowed [t1]} and {false, [t2]}
                    // give Id in [t1] OR Id in [t2]; adding a level with AnyOrganizationType=true
                    // lets every type through.
                    currentPredicate = currentPredicate.And(x =>
                        typeLevel.AnyOrganizationType ||
                        typeLevel.AllowedOrganizationTypes.Contains(x.Id));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }
        // If no level is usable, nothing matches.
        return finalPredicate ?? (ci => false);
    }
}
