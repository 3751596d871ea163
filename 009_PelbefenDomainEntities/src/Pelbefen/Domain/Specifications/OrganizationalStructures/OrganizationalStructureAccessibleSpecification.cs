/*
 * Builds an expression filter over organizational structure units from access levels. Each
 * non-empty level contributes AnyOrganizationalUnit or an Id match against its allowed units, and
 * the per-level tests are OR-ed, so the widest level decides.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.OrganizationalStructures;

public class OrganizationalStructureAccessibleSpecification(
    List<OrganizationalStructureDataAccessLevel> accessLevels
) : Specification<OrganizationalStructureEF>
{
    public override Expression<Func<OrganizationalStructureEF, bool>> ToExpression()
    {
        Expression<Func<OrganizationalStructureEF, bool>> finalPredicate = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<OrganizationalStructureEF, bool>> currentPredicate = ci => true;

            {
                OrganizationalStructureDataAccessLevelParams dataAccessLevel = accessLevel.DataAccessLevel;

                // Null params leave the true seed, which grants every unit for this level.
                if (dataAccessLevel != null)
                {
                    // The lambda captures the params object, so its flags and lists are read when
                    // the expression is evaluated or translated, not at this point.
                    currentPredicate = currentPredicate.And(x =>
                        dataAccessLevel.AnyOrganizationalUnit ||
                        dataAccessLevel.AllowedOrganizationalUnits.Contains(x.Id));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        return finalPredicate ?? (ci => false);
    }
}
